/*
 * Works on the shared installation image Tag_RAM_Globale and on strings that need reversible
 * encryption. CaricaUsciteInGruppoZero and GruppiConnessi both reach a node as
 * LanCluster[_A[0]].Nodo[_A[1]]. The first adds an output record to a group's GroupOUT list only
 * when no equal record is already there. The second follows the NextGroup chain of GrupList from
 * one slot and lists the GroupId of each slot it visits. ControllaLivelloUser tests one '1' flag
 * in a user's Level_SW string, and EncryptString and DecryptString form a pair that both reload
 * keyb through LoadKey and use ivb, so text survives a round trip only while MyKey and ivb stay
 * the same.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.IO.Ports;
using System.Net.Mail;
using System.Data.Common;
using System.Net.Sockets;


namespace FireGeniusPro
{
    public partial class AnchiseFunction
    {
        /// <summary>
        /// Adds p as an output of group myGruppo on node _A[1] of cluster _A[0], and skips it when
        /// an equal entry is already in that group's GroupOUT. Only tipo 1, 2, 3, 4, 5, 27, 50 and
        /// 51 are recorded; for any other tipo the method returns with the list unchanged. The
        /// group's lists must already exist, as inizailizzaNodo creates them, and myGruppo must be
        /// below the 1000 slots of MyGrupList.
        /// </summary>
        public static void CaricaUsciteInGruppoZero(ref DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale, int[] _A, int myGruppo, IngressoUscite p)
        {

            // Each branch sets this back to false before its search, so the result of one branch
            // never carries into another.
            bool Trovato;
            // The tipo tests are separate ifs, but p.tipo holds a single value, so at most one
            // branch runs per call.
            if (p.tipo == 1)
            {
                DrasaliaGeneral.T_GroupList_OUT TG_OUT_temp;
                TG_OUT_temp = new DrasaliaGeneral.T_GroupList_OUT();
                // The panel field comes from _A[1], the same node index the list is looked up
                // under, not from p.
                TG_OUT_temp.A_panel_OUT = _A[1];
                // tipo is stored in the entry, so two points that differ only in tipo are
                // different entries to the duplicate check.
                TG_OUT_temp.A_tipo_OUT = p.tipo;
                TG_OUT_temp.indice_OUT = p.indice;
                // loopModulo goes to Modulo_OUT and loopOnModulo to Loop_OUT; the duplicate check
                // only works while every branch and every call keeps this same mapping.
                TG_OUT_temp.Modulo_OUT = p.loopModulo;
                TG_OUT_temp.Loop_OUT = p.loopOnModulo;
                TG_OUT_temp.protocollo_OUT = p.protocollo;
                TG_OUT_temp.commontype_OUT = p.tipoDevice;

                // The search below uses the default Equals of the struct T_GroupList_OUT, which
                // compares all seven int fields, so an entry that differs in any one of them is
                // treated as new.
                Trovato = false;
                // PRIMA CONTROLLA SE C'è GIA!!!
                foreach (DrasaliaGeneral.T_GroupList_OUT T_OUT_1 in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                { if (T_OUT_1.Equals(TG_OUT_temp)) { Trovato = true; break; } }

                // Example: two calls with the same p leave one entry in the group, while a second
                // call whose p differs only in indice adds a second entry. The check walks the
                // whole list, so each call costs one pass over the outputs already in the group.
                if (!Trovato) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(TG_OUT_temp);
            }

            // Builds and checks the record exactly as the tipo 1 branch does; only the tipo value
            // being tested differs.
            if (p.tipo == 2)
            {
                DrasaliaGeneral.T_GroupList_OUT TG_OUT_temp;
                TG_OUT_temp = new DrasaliaGeneral.T_GroupList_OUT();
                TG_OUT_temp.A_panel_OUT = _A[1];
                TG_OUT_temp.A_tipo_OUT = p.tipo;
                TG_OUT_temp.indice_OUT = p.indice;
                TG_OUT_temp.Modulo_OUT = p.loopModulo;
                TG_OUT_temp.Loop_OUT = p.loopOnModulo;
                TG_OUT_temp.protocollo_OUT = p.protocollo;
                TG_OUT_temp.commontype_OUT = p.tipoDevice;

                Trovato = false;
                // PRIMA CONTROLLA SE C'è GIA!!!
                foreach (DrasaliaGeneral.T_GroupList_OUT T_OUT_1 in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                { if (T_OUT_1.Equals(TG_OUT_temp)) { Trovato = true; break; } }

                if (!Trovato) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(TG_OUT_temp);
            }

            if (p.tipo == 4)
            {
                DrasaliaGeneral.T_GroupList_OUT TG_OUT_temp;
                TG_OUT_temp = new DrasaliaGeneral.T_GroupList_OUT();
                TG_OUT_temp.A_panel_OUT = _A[1];
                TG_OUT_temp.A_tipo_OUT = p.tipo;
                TG_OUT_temp.indice_OUT = p.indice;
                TG_OUT_temp.Modulo_OUT = p.loopModulo;
                TG_OUT_temp.Loop_OUT = p.loopOnModulo;
                TG_OUT_temp.protocollo_OUT = p.protocollo;
                TG_OUT_temp.commontype_OUT = p.tipoDevice;

                Trovato = false;
                // PRIMA CONTROLLA SE C'è GIA!!!
                foreach (DrasaliaGeneral.T_GroupList_OUT T_OUT_1 in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                { if (T_OUT_1.Equals(TG_OUT_temp)) { Trovato = true; break; } }

                if (!Trovato) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(TG_OUT_temp);
            }

            if (p.tipo == 3)
            {


                DrasaliaGeneral.T_GroupList_OUT TG_OUT_temp;
                TG_OUT_temp = new DrasaliaGeneral.T_GroupList_OUT();
                TG_OUT_temp.A_panel_OUT = _A[1];
                TG_OUT_temp.A_tipo_OUT = p.tipo;
                TG_OUT_temp.indice_OUT = p.indice;
                TG_OUT_temp.Modulo_OUT = p.loopModulo;
                TG_OUT_temp.Loop_OUT = p.loopOnModulo;
                TG_OUT_temp.protocollo_OUT = p.protocollo;
                TG_OUT_temp.commontype_OUT = p.tipoDevice;

                Trovato = false;
                // PRIMA CONTROLLA SE C'è GIA!!!
                foreach (DrasaliaGeneral.T_GroupList_OUT T_OUT_1 in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                { if (T_OUT_1.Equals(TG_OUT_temp)) { Trovato = true; break; } }

                if (!Trovato) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(TG_OUT_temp);

            }

            if (p.tipo == 5)
            {
                DrasaliaGeneral.T_GroupList_OUT TG_OUT_temp;
                TG_OUT_temp = new DrasaliaGeneral.T_GroupList_OUT();
                TG_OUT_temp.A_panel_OUT = _A[1];
                TG_OUT_temp.A_tipo_OUT = p.tipo;
                TG_OUT_temp.indice_OUT = p.indice;
                TG_OUT_temp.Modulo_OUT = p.loopModulo;
                TG_OUT_temp.Loop_OUT = p.loopOnModulo;
                TG_OUT_temp.protocollo_OUT = p.protocollo;
                TG_OUT_temp.commontype_OUT = p.tipoDevice;

                Trovato = false;
                // PRIMA CONTROLLA SE C'è GIA!!!
                foreach (DrasaliaGeneral.T_GroupList_OUT T_OUT_1 in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                { if (T_OUT_1.Equals(TG_OUT_temp)) { Trovato = true; break; } }

                if (!Trovato) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(TG_OUT_temp);
            }

            if (p.tipo == 27)
            {
                DrasaliaGeneral.T_GroupList_OUT TG_OUT_temp;
                TG_OUT_temp = new DrasaliaGeneral.T_GroupList_OUT();
                TG_OUT_temp.A_panel_OUT = _A[1];
                TG_OUT_temp.A_tipo_OUT = p.tipo;
                TG_OUT_temp.indice_OUT = p.indice;
                TG_OUT_temp.Modulo_OUT = p.loopModulo;
                TG_OUT_temp.Loop_OUT = p.loopOnModulo;
                TG_OUT_temp.protocollo_OUT = p.protocollo;
                TG_OUT_temp.commontype_OUT = p.tipoDevice;

                Trovato = false;
                // PRIMA CONTROLLA SE C'è GIA!!!
                foreach (DrasaliaGeneral.T_GroupList_OUT T_OUT_1 in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                { if (T_OUT_1.Equals(TG_OUT_temp)) { Trovato = true; break; } }

                if (!Trovato) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(TG_OUT_temp);
            }

            if (p.tipo == 50)
            {
                DrasaliaGeneral.T_GroupList_OUT TG_OUT_temp;
                TG_OUT_temp = new DrasaliaGeneral.T_GroupList_OUT();
                TG_OUT_temp.A_panel_OUT = _A[1];
                TG_OUT_temp.A_tipo_OUT = p.tipo;
                TG_OUT_temp.indice_OUT = p.indice;
                TG_OUT_temp.Modulo_OUT = p.loopModulo;
                TG_OUT_temp.Loop_OUT = p.loopOnModulo;
                TG_OUT_temp.protocollo_OUT = p.protocollo;
                TG_OUT_temp.commontype_OUT = p.tipoDevice;

                Trovato = false;
                // PRIMA CONTROLLA SE C'è GIA!!!
                foreach (DrasaliaGeneral.T_GroupList_OUT T_OUT_1 in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                { if (T_OUT_1.Equals(TG_OUT_temp)) { Trovato = true; break; } }

                if (!Trovato) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(TG_OUT_temp);
            }

            if (p.tipo == 51)
            {
                DrasaliaGeneral.T_GroupList_OUT TG_OUT_temp;
                TG_OUT_temp = new DrasaliaGeneral.T_GroupList_OUT();
                TG_OUT_temp.A_panel_OUT = _A[1];
                TG_OUT_temp.A_tipo_OUT = p.tipo;
                TG_OUT_temp.indice_OUT = p.indice;
                TG_OUT_temp.Modulo_OUT = p.loopModulo;
                TG_OUT_temp.Loop_OUT = p.loopOnModulo;
                TG_OUT_temp.protocollo_OUT = p.protocollo;
                TG_OUT_temp.commontype_OUT = p.tipoDevice;

                Trovato = false;
                // PRIMA CONTROLLA SE C'è GIA!!!
                foreach (DrasaliaGeneral.T_GroupList_OUT T_OUT_1 in _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT)
                { if (T_OUT_1.Equals(TG_OUT_temp)) { Trovato = true; break; } }

                if (!Trovato) _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].MyGrupList[myGruppo].GroupOUT.Add(TG_OUT_temp);
            }
        }

        /// <summary>
        /// Returns true only when the user's Level_SW has the character '1' at the 0-based position
        /// sezione. Example: with Level_SW "0110", sezione 1 and 2 give true, and 0 and 3 give
        /// false. IDuser must index one of the 1000 User slots, and for a non-empty Level_SW,
        /// sezione must be below its length or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public static bool ControllaLivelloUser(DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale, int sezione, int IDuser)
        {
            bool logInOK = false;
            // An empty Level_SW gives false for every section. Only '1' grants access: a '0' or
            // any other character at that position leaves the result false.
            if (_Ram_Globale.User[IDuser].Level_SW != "")
                if (_Ram_Globale.User[IDuser].Level_SW.Substring(sezione, 1) == "1")
                    logInOK = true;

            return logInOK;
        }

        /// <summary>
        /// Builds the key from the first 32 characters of MyKey, one byte per character. Each
        /// character goes through byte.Parse, so it must be a decimal digit, and each key byte is
        /// that digit's value. A shorter MyKey makes Substring throw, and a non-digit character
        /// makes Parse throw FormatException.
        /// </summary>
        private static byte[] LoadKey()
        {
            // 32 bytes gives a 256-bit key for the Rijndael transform used by EncryptString and
            // DecryptString.
            byte[] key = new byte[32];
            for (int i = 0; i < 32; i++)
            {
                string char1 = MyKey.Substring(i, 1);
                key[i] = byte.Parse(char1);
            }
            return key;
        }


        /// <summary>
        /// Joins two bytes into one 16-bit value, with byte1 as the high byte. Example: 0x12 and
        /// 0x34 give 0x1234, which is 4660.
        /// </summary>
        public static UInt16 ToShort(byte byte1, byte byte2)
        {
            // byte1 << 8 is computed as int, so the largest input, 0xFF and 0xFF, gives 65280 +
            // 255 = 65535 and fits the cast.
            return (UInt16)((byte1 << 8) + byte2);
        }

        /// <summary>
        /// Inverse of ToShort: FromShort(0x1234) yields byte1 0x12 and byte2 0x34, and ToShort of
        /// those two gives 0x1234 back.
        /// </summary>
        public static void FromShort(UInt16 number, out byte byte1, out byte byte2)
        {
            byte1 = (byte)(number >> 8);
            // The cast keeps only the low 8 bits, so no mask is needed.
            byte2 = (byte)(number);
        }

        /// <summary>
        /// Encrypts src with Rijndael under keyb and ivb and returns the ciphertext as Base64. Only
        /// DecryptString with the same MyKey and ivb turns it back into the text.
        /// </summary>
        public static string EncryptString(string src)
        {
            // keyb is rebuilt on every call, so a change to MyKey takes effect on the next call.
            keyb = LoadKey();



            // ASCII encoding turns every character above 127 into '?', so such characters do not
            // come back from DecryptString. A null src throws here.
            byte[] keyArray = System.Text.Encoding.ASCII.GetBytes(src.ToCharArray());
            byte[] retArray = new byte[0] { };

            MemoryStream ms = new MemoryStream();

            // With the RijndaelManaged defaults, the block is 16 bytes, the mode is CBC and the
            // padding is PKCS7. The 32-byte keyb selects a 256-bit key, and ivb must be 16 bytes
            // or CreateEncryptor throws.
            RijndaelManaged rDel = new RijndaelManaged();
            CryptoStream cs = new CryptoStream(ms, rDel.CreateEncryptor(keyb, ivb), CryptoStreamMode.Write);
            try
            {
                cs.Write(keyArray, 0, keyArray.Length);

                // Writes the padded last block; without this call, ToArray would miss the final
                // block. Example: 5 input bytes give 16 ciphertext bytes, and exactly 16 give 32,
                // since PKCS7 always adds at least one byte.
                cs.FlushFinalBlock();
                retArray = ms.ToArray();
            }
            finally
            {
                ms.Close();
                cs.Close();
            }
            // Base64 of 16 bytes is 24 characters, and of 32 bytes 44. Even an empty src yields
            // one padded block, which is 24 characters.
            return Convert.ToBase64String(retArray);
        }

        /// <summary>
        /// Reverses EncryptString in three steps: Base64 to bytes, Rijndael decryption under keyb
        /// and ivb, then one char for each nonzero byte.
        /// </summary>
        public static string DecryptString(string src)
        {
            // An empty src is returned unchanged and the key is never loaded. EncryptString never
            // produces an empty string, since even "" encrypts to a 24-character value.
            if (src != string.Empty)
            {
                keyb = LoadKey();
                // Text that is not valid Base64 throws FormatException here.
                byte[] cryptArray = Convert.FromBase64String(src);
                // The buffer is as long as the ciphertext, which PKCS7 makes at least one byte
                // longer than the plaintext. So the plaintext fits, and the unused tail stays
                // zero.
                byte[] retArray = new byte[cryptArray.Length];

                RijndaelManaged rDel = new RijndaelManaged();
                MemoryStream ms = new MemoryStream(cryptArray);
                // The decryptor needs the same keyb and ivb that the encryptor used.
                CryptoStream cs = new CryptoStream(ms, rDel.CreateDecryptor(keyb, ivb), CryptoStreamMode.Read);
                try
                {
                    // The count that Read returns is not used; the text length is recovered
                    // instead by dropping the zero bytes below.
                    cs.Read(retArray, 0, retArray.Length);
                }
                finally
                {
                    ms.Close();
                    cs.Close();
                }

                StringBuilder returnValue = new StringBuilder();
                // Skipping every 0x00 removes the unused tail of the buffer, and also any NUL
                // characters that were in the original text. Each remaining byte becomes the char
                // with the same code. Example: "ABC" encrypts to 16 bytes; here 3 bytes are filled
                // and 13 stay zero, giving "ABC".
                for (int i = 0; i < retArray.Length; i++)
                    if (retArray[i] != 0x00) returnValue.Append((char)retArray[i]);


                return returnValue.ToString();
            }

            return src;
        }


        /// <summary>
        /// Fills listaGruppi with the GroupId of each GrupList slot on the chain that starts at
        /// slot myGruppo and follows NextGroup. Example: slot 3 {GroupId 3, NextGroup 7} and slot 7
        /// {GroupId 7, NextGroup 65535} give [3, 7]. A myGruppo of 65535 gives an empty list.
        /// </summary>
        public static void GruppiConnessi(DrasaliaGeneral.Tag_RAM_Globale _Ram_Globale, int[] _A, int myGruppo, ref List<int> listaGruppi)
        {

            bool t = true;
            int tempGroupId;
            tempGroupId = myGruppo;
            int ciclo = 0;
            // Clears the caller's list first, so its old contents never mix with the result.
            listaGruppi.Clear();
            while (t)
            {
                
                // 65535 ends the chain; any other value is used as an index and must be below the
                // 1000 slots of GrupList.
                if (tempGroupId!=65535)
                {
                    // Adds the slot's GroupId field, not the index tempGroupId. On a node fresh
                    // from inizailizzaNodo every GroupId is 65535, so starting at any slot below
                    // 1000 yields [65535].
                    listaGruppi.Add(_Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].GrupList[tempGroupId].GroupId);
                    tempGroupId = _Ram_Globale.LanCluster[_A[0]].Nodo[_A[1]].GrupList[tempGroupId].NextGroup;
                }
                else
                t  = false;
                ciclo++;
                // Caps the walk at 1000 steps, the number of GrupList slots. A chain that loops
                // back on itself therefore ends with 1000 entries, repeats included, instead of
                // running forever.
                if (ciclo>=1000) t = false;
            }
        }
    }
}
