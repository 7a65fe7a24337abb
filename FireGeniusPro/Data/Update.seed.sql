-- The data files of the database upgrade (Database.UpdateDatabase): Data\Update_1_0_1.mdb,
-- Update_1_0_2.mdb and Update_1_0_3.mdb are DB_FPRO.schema.sql and DB_FPRO.seed.sql (which hold
-- HUSH file system 1, copied by the 1.01 to 1.02 step) plus these rows: the built-in sounder
-- file systems 2 (copied by the 1.00 to 1.01 step) and 8 (the 1.02 to 1.03 step) of project 0,
-- as plain as the seed's file system 0. Plainest working form.
BEGIN;
INSERT INTO FILESYSTEM VALUES (0, 2, 'FP02', '1', '0', 'All', 'Empty sounder file system');
INSERT INTO FILESYSTEM VALUES (0, 8, 'FP08', '1', '0', 'All', 'Empty sounder file system');
WITH RECURSIVE z(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM z WHERE i < 249)
  INSERT INTO [FILE] SELECT 0, i, f.column1, 0, 0, 'Empty', '' FROM z, (VALUES (2), (8)) f;
COMMIT;
