-- FireGeniusPro database: the rows a first start needs. Plainest working form.
BEGIN;
-- Settings: VersioneDB 1.03 (no migration), language file, last user 0.
INSERT INTO ApplicationSetting VALUES (1, '1.03', '', 'English.str', 0);
-- User 0: admin / admin, level AM, fields encrypted as Database.SalvaUtente stores them
-- (EncryptString of the 3-digit user index + value; the user name stays plain).
INSERT INTO USERS (IDUSER, USERNAME, PWD, LVLUSER, RQP, LEVEL_SW, PIN_PANEL, ATTIVO) VALUES (0, 'admin', '6Pjm4BVFmVjeIJRwR9uW+g==', '2mgHBXQZJzzonqiOVarKmA==', 'DCDH4A5vqkumCR0NRhQklw==', '1ZhZmE1Lr9pyGEvx3g1+1joiRYU4NK7LtODTN60jAwc1IeLa8ojCeN3jsqcgj3/lxPFpYzWnL/frxAVZCHhERg==', 'DCDH4A5vqkumCR0NRhQklw==', 1);
-- Built-in sounder archive (ID_PROGETTO 0): file system 0, one FILE row per zone 0..249, all
-- Empty, so no FILE_BIN, SEQUENCE_SLOT or TONE_SLOT rows are needed to build its image.
INSERT INTO FILESYSTEM VALUES (0, 0, 'FP00', '1', '0', 'All', 'Empty sounder file system');
WITH RECURSIVE z(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM z WHERE i < 249)
  INSERT INTO [FILE] SELECT 0, i, 0, 0, 0, 'Empty', '' FROM z;
-- HUSH file system 1 (the *_HS tables, as T_HushFileSystem reads them): 12 languages (11 is the
-- user's), 10 sequences each, resources 10..200 unused and without audio, no slots.
INSERT INTO FILESYSTEM_HS VALUES (1, 'HUSH', 1);
INSERT INTO LANGUAGE_HS VALUES (1, 0, 'ITA', 1);
INSERT INTO LANGUAGE_HS VALUES (1, 1, 'ENG', 1);
INSERT INTO LANGUAGE_HS VALUES (1, 2, 'FRA', 0);
INSERT INTO LANGUAGE_HS VALUES (1, 3, 'DEU', 0);
INSERT INTO LANGUAGE_HS VALUES (1, 4, 'ESP', 0);
INSERT INTO LANGUAGE_HS VALUES (1, 5, 'POR', 0);
INSERT INTO LANGUAGE_HS VALUES (1, 6, 'NLD', 0);
INSERT INTO LANGUAGE_HS VALUES (1, 7, 'POL', 0);
INSERT INTO LANGUAGE_HS VALUES (1, 8, 'RUS', 0);
INSERT INTO LANGUAGE_HS VALUES (1, 9, 'TUR', 0);
INSERT INTO LANGUAGE_HS VALUES (1, 10, 'ELL', 0);
INSERT INTO LANGUAGE_HS VALUES (1, 11, 'USR', 0);
INSERT INTO SEQUENCE_HS SELECT 1, l.ID_LANG, p.column1 - 1, p.column2 FROM LANGUAGE_HS l, (VALUES (1, 'PREALARM'), (2, 'PATTERN_2'), (3, 'PATTERN_3'), (4, 'PATTERN_4'), (5, 'PATTERN_5'), (6, 'ALARM'), (7, 'GEN_ALARM'), (8, 'NOT_USED_8'), (9, 'NOT_USED_9'), (10, 'NOT_USED_10')) p WHERE l.ID_FS = 1;
WITH RECURSIVE r(i) AS (SELECT 10 UNION ALL SELECT i + 1 FROM r WHERE i < 200)
  INSERT INTO RESOURCE_HS SELECT 1, i, 0, '', '' FROM r;
INSERT INTO FILE_HS SELECT 1, ID_RESOURCE, NULL FROM RESOURCE_HS WHERE ID_FS = 1;
-- Lookups: SIA DC-09 event codes and POSIX time zones.
INSERT INTO PROTOCOLLO_SIAIP VALUES
  (1, 'FA', 'Fire Alarm', 'Zone'), (2, 'FR', 'Fire Restoral', 'Zone'), (3, 'FT', 'Fire Trouble', 'Zone'),
  (4, 'FJ', 'Fire Trouble Restore', 'Zone'), (5, 'FB', 'Fire Bypass', 'Zone'), (6, 'FU', 'Fire Unbypass', 'Zone'),
  (7, 'AT', 'AC Trouble', 'Unused'), (8, 'AR', 'AC Restoral', 'Unused'), (9, 'YT', 'System Battery Trouble', 'Unused'),
  (10, 'YR', 'System Battery Restoral', 'Unused'), (11, 'RP', 'Automatic Test', 'Unused'), (12, 'OP', 'Opening Report', 'User');
INSERT INTO TIMES_ZONES VALUES
  (1, 'UTC', 'UTC0'), (2, 'Europe/London', 'GMT0BST,M3.5.0/1,M10.5.0'),
  (3, 'Europe/Rome', 'CET-1CEST,M3.5.0,M10.5.0/3'), (4, 'Europe/Athens', 'EET-2EEST,M3.5.0/3,M10.5.0/4'),
  (5, 'Europe/Moscow', 'MSK-3'), (6, 'America/New_York', 'EST5EDT,M3.2.0,M11.1.0');
COMMIT;
