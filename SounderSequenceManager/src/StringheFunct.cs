/*
 * Loads semicolon-separated text lines into stringastruct records and looks them up by numeric
 * code. LoadStringheInd parses a file and keeps lines whose code lies in an inclusive range. It
 * appends each record to StringheGlobali.stringhelingua and its parsed code to stringhelinguaInd,
 * so the two lists stay parallel by index. CercaStringa and CercaStringaStruct rely on that
 * pairing: they find a code's position with IndexOf and read the record at the same position,
 * using the argomento field to tell apart records that share a code. LoadStringhe parses the same
 * format into a standalone list, and WrapText splits a caption at its first space.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Windows.Forms;

namespace SounderSequenceManager
{
    public class StringheFunct
    {
        /// <summary>
        /// Highest field index used by the parsers: their loops run 0 to 7, so eight
        /// semicolon-terminated fields are read, one per member of stringastruct.
        /// </summary>
        static private byte MAX_STRINGHE_STRUCT = 7; //compreso 0

        public StringheFunct()
        {
        }

        /// <summary>
        /// One parsed line, with fields in file order; that order is also CercaStringa's selectors
        /// 0 to 7.
        /// </summary>
        public struct stringastruct
        {
            public string stringa;
            public string tooltip;
            public string shortstring;
            /// <summary>
            /// Numeric code as text; the loaders keep a record only when this parses as an integer
            /// within their range, and the index list holds the parsed value.
            /// </summary>
            public string codicenumerico;
            public string codicemenu;
            public string vocemenu;
            /// <summary>
            /// Integer text that distinguishes records sharing a code; the loaders store "-1" when
            /// the field is empty.
            /// </summary>
            public string argomento;
            public string indiceimmagine;
        }


        /// <summary>
        /// Returns one text field of a record with code quale. A selector below 100 picks a field
        /// of the first record with that code by its position 0 to 7. From 100 up, the hundreds
        /// pick the field and the remainder must equal the record's argomento. If the code is
        /// absent or anything throws, the result is empty when okEmpty is true, and otherwise the
        /// code as decimal text.
        /// </summary>
        public static string CercaStringa(int quale, globaldatatype.StringheGlobaliType StringheGlobali, int qualestringa, Boolean okEmpty)
        {
            try
            {
                // Position of the first record with this code; stringhelingua is read at the same
                // position, so both lists must match in length and order.
                int i = StringheGlobali.stringhelinguaInd.IndexOf(quale);
                if (i >= 0)
                {
                    // Example: 305 selects the shortstring of the record whose argomento is 5, 205
                    // its tooltip, and 105 or 505 its stringa. Values 400 to 499 also fall into
                    // the 300 branch, so 405 means shortstring with argomento 105.
                    if (qualestringa >= 100)
                    {
                        bool okTool = false;
                        bool okShortStringa = false;
                        //SEGNALI CHIAMATA carattere 200 per il tool, 300 per shortstringa. 
                        if (qualestringa >= 500)
                        {
                            qualestringa -= 500;
                        }
                        else if (qualestringa >= 300)
                        {
                            okShortStringa = true;
                            qualestringa -= 300;
                        }
                        else if (qualestringa >= 200)
                        {
                            okTool = true;
                            qualestringa -= 200;
                        }
                        else qualestringa -= 100;

                        string strret = "";
                        // Scans forward only across consecutive records with the same code, so a
                        // later, separate run of that code is not searched. The bound check below
                        // stops the scan before the next read would pass the end of the list.
                        while ((int)StringheGlobali.stringhelinguaInd[i] == quale)
                        {
                            // argomento is parsed at each step; text that is not an integer throws
                            // and lands in the catch below.
                            if (Convert.ToInt32(((stringastruct)StringheGlobali.stringhelingua[i]).argomento) == qualestringa)
                            {
                                if (okTool)
                                    strret = ((stringastruct)StringheGlobali.stringhelingua[i]).tooltip;
                                else if (okShortStringa)
                                {
                                    strret = ((stringastruct)StringheGlobali.stringhelingua[i]).shortstring;
                                    if (strret == "") strret = ((stringastruct)StringheGlobali.stringhelingua[i]).stringa; //shortstring is optional - if not defined use stringa
                                }
                                else
                                    strret = ((stringastruct)StringheGlobali.stringhelingua[i]).stringa;
                                break;
                            }
                            i++;
                            if (i >= StringheGlobali.stringhelinguaInd.Count)
                            {
                                break;
                            }
                        }
                        // Empty when no record in the run has the requested argomento, whatever
                        // okEmpty says.
                        return strret;
                    }
                    else
                    {
                        //intero ritorno stringa
                        if (qualestringa == 0) return ((stringastruct)StringheGlobali.stringhelingua[i]).stringa;
                        if (qualestringa == 1) return ((stringastruct)StringheGlobali.stringhelingua[i]).tooltip;
                        // Selector 2 falls back to stringa when shortstring is empty, like the 300
                        // range.
                        if (qualestringa == 2)
                        {
                            if (((stringastruct)StringheGlobali.stringhelingua[i]).shortstring != "")
                                return ((stringastruct)StringheGlobali.stringhelingua[i]).shortstring;
                            else
                                return ((stringastruct)StringheGlobali.stringhelingua[i]).stringa;
                        }
                        if (qualestringa == 3) return ((stringastruct)StringheGlobali.stringhelingua[i]).codicenumerico;
                        if (qualestringa == 4) return ((stringastruct)StringheGlobali.stringhelingua[i]).codicemenu;
                        if (qualestringa == 5) return ((stringastruct)StringheGlobali.stringhelingua[i]).vocemenu;
                        if (qualestringa == 6) return ((stringastruct)StringheGlobali.stringhelingua[i]).argomento;
                        if (qualestringa == 7) return ((stringastruct)StringheGlobali.stringhelingua[i]).indiceimmagine;
                        // Selectors 8 to 99 and negative ones give an empty string.
                        return "";
                    }
                }
                else
                {
                    // Code not loaded: the caller gets either an empty string or the code itself,
                    // so 1234 becomes "1234".
                    if (okEmpty)
                        return "";
                    else
                        return Convert.ToString(quale);
                }

            }
            catch (Exception)
            {
                if (okEmpty)
                    return "";
                else
                    return Convert.ToString(quale);
            }
        }
        /// <summary>
        /// Returns the whole record rather than one field. With a selector below 100 it returns the
        /// first record with code quale. From 100 up it returns the record whose argomento equals
        /// the selector minus 100, 200, 300 or 500, searching every run of that code. With no match
        /// it returns a default record with empty text, codicenumerico "00000", and argomento and
        /// indiceimmagine "-1"; okEmpty has no effect.
        /// </summary>
        public static stringastruct CercaStringaStruct(int quale, globaldatatype.StringheGlobaliType StringheGlobali, int qualestringa, Boolean okEmpty)
        {
            int i;
            // The selector is reduced in place below, so it is restored from this copy each time
            // the outer loop reaches another run of the code.
            int qualestringaold = qualestringa;
            stringastruct stringaret = new stringastruct();
            stringaret.stringa = "";
            stringaret.tooltip = "";
            stringaret.shortstring = "";
            stringaret.codicenumerico = "00000";
            stringaret.codicemenu = "";
            stringaret.argomento = "-1";
            stringaret.indiceimmagine = "-1";
            stringaret.vocemenu = "";

            bool okret = false;
            i = 0;
            // IndexOf starts where the previous scan stopped, on the first record after the run.
            // It either finds the next separate run of the same code or returns -1, which ends the
            // loop.
            while ((i = StringheGlobali.stringhelinguaInd.IndexOf(quale, i)) != -1)
            {
                qualestringa = qualestringaold;

                if (i >= 0)
                {
                    if (qualestringa >= 100)
                    {
                        bool okTool = false;
                        bool okShortStringa = false;
                        //SEGNALI CHIAMATA carattere 200 per il tool, 300 per shortstringa. 
                        if (qualestringa >= 500)
                        {
                            qualestringa -= 500;
                        }
                        else if (qualestringa >= 300)
                        {
                            okShortStringa = true;
                            qualestringa -= 300;
                        }
                        else if (qualestringa >= 200)
                        {
                            okTool = true;
                            qualestringa -= 200;
                        }
                        else qualestringa -= 100;

                        while ((int)StringheGlobali.stringhelinguaInd[i] == quale)
                        {
                            // Unlike CercaStringa there is no catch here, so an argomento that is
                            // not an integer throws to the caller.
                            if (Convert.ToInt32(((stringastruct)StringheGlobali.stringhelingua[i]).argomento) == qualestringa)
                            {
                                stringaret = ((stringastruct)StringheGlobali.stringhelingua[i]);
                                okret = true;
                                break;
                            }
                            i++;
                            if (i >= StringheGlobali.stringhelinguaInd.Count)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // The selector's value below 100 is not used here: the first record of the
                        // code is returned as it is.
                        stringaret = ((stringastruct)StringheGlobali.stringhelingua[i]);
                        okret = true;
                    }
                    if (okret)
                        return stringaret;
                }
                else
                    i++;
            }
            return stringaret;
        }


        /// <summary>
        /// Appends to the shared lists the records from nomefile whose integer code lies between
        /// limite1 and limite2 inclusive. A missing file adds nothing and shows nothing. A
        /// malformed line is skipped silently. A failure outside the per-line handling shows its
        /// message with cnt, the number of lines read so far, skipped ones included.
        /// </summary>
        public static void LoadStringheInd(string nomefile, int limite1, int limite2, ref globaldatatype.StringheGlobaliType StringheGlobali)
        {
            int cnt = 0;
            try
            {
                if (File.Exists(nomefile) == true)
                {
                    stringastruct stringa = new stringastruct();
                    using (StreamReader r = new StreamReader(nomefile, System.Text.Encoding.Default))
                    {
                        string line;
                        int pos = 0;
                        int i = 0;
                        int oldpos = 0;
                        while ((line = r.ReadLine()) != null)
                        {
                            try
                            {
                                cnt++;
                                pos = 0;
                                // Lines that are empty, have no semicolon or start with one are
                                // skipped, because the first field must end at a position above 0.
                                if (line != "" && line.IndexOf(";", pos) > 0)
                                {
                                    // Reset for each line because stringa is reused and a shorter
                                    // line never assigns the later fields.
                                    stringa = new stringastruct { stringa = "", tooltip = "", shortstring = "", codicenumerico = "", codicemenu = "", vocemenu = "", argomento = "-1", indiceimmagine = "-1" };
                                    // Reads up to eight fields, each ending at a semicolon; text
                                    // after the last semicolon is dropped. Example: "Open;Opens a
                                    // file;Op;120;M1;File;2;5;" gives stringa "Open",
                                    // codicenumerico "120", argomento "2" and indiceimmagine "5".
                                    for (i = 0; i <= MAX_STRINGHE_STRUCT; i++)
                                    {
                                        oldpos = line.IndexOf(";", pos);
                                        // With no further semicolon the line is done, and the
                                        // fields not reached keep their reset values.
                                        if (oldpos <= 0) break;
                                        if (oldpos > 0)
                                        {
                                            if (i == 0) stringa.stringa = line.Substring(pos, oldpos - pos);
                                            if (i == 1) stringa.tooltip = line.Substring(pos, oldpos - pos);
                                            if (i == 2) stringa.shortstring = line.Substring(pos, oldpos - pos);
                                            if (i == 3) stringa.codicenumerico = line.Substring(pos, oldpos - pos);
                                            if (i == 4) stringa.codicemenu = line.Substring(pos, oldpos - pos);
                                            if (i == 5) stringa.vocemenu = line.Substring(pos, oldpos - pos);
                                            if (i == 6)
                                            {
                                                stringa.argomento = line.Substring(pos, oldpos - pos);
                                                // An empty argomento becomes "-1", so later integer
                                                // parsing of a loaded record never meets an empty
                                                // string.
                                                if (stringa.argomento == "") stringa.argomento = "-1";
                                            }
                                            if (i == 7)
                                            {
                                                stringa.indiceimmagine = line.Substring(pos, oldpos - pos);
                                                if (stringa.indiceimmagine == "")
                                                {
                                                    stringa.indiceimmagine = "-1";
                                                }
                                            }
                                        }
                                        // The next field starts just after this semicolon, so two
                                        // adjacent semicolons yield an empty field.
                                        pos = oldpos + 1;
                                    }
                                    // A line with fewer than four fields leaves codicenumerico
                                    // empty, so int.Parse throws and the catch below drops the
                                    // line.
                                    if (int.Parse(stringa.codicenumerico) >= limite1 && int.Parse(stringa.codicenumerico) <= limite2)
                                    {
                                        // The record and its code are added together so the two
                                        // lists stay aligned by index.
                                        StringheGlobali.stringhelingua.Add(stringa);
                                        StringheGlobali.stringhelinguaInd.Add(int.Parse(stringa.codicenumerico));
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // ignored
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " linenumber " + cnt.ToString());
            }
        }


        /// <summary>
        /// Parses the same format as LoadStringheInd but returns the records in a new list, with no
        /// index list and no shared state touched. A missing file gives an empty list. An exception
        /// returns the records gathered so far, without a message.
        /// </summary>
        public static ArrayList LoadStringhe(string nomefile, int limite1, int limite2)
        {
            ArrayList stringhelingua = new ArrayList();
            try
            {
                if (File.Exists(nomefile) == true)
                {
                    stringastruct stringa = new stringastruct();
                    using (StreamReader r = new StreamReader(nomefile, System.Text.Encoding.Default))
                    {
                        string line;
                        int pos = 0;
                        int i = 0;
                        int oldpos = 0;
                        while ((line = r.ReadLine()) != null)
                        {
                            if (line == "") continue;
                            i = 0;
                            pos = 0;
                            stringa = new stringastruct { stringa = "", tooltip = "", shortstring = "", codicenumerico = "", codicemenu = "", vocemenu = "", argomento = "-1", indiceimmagine = "-1" };
                            for (i = 0; i <= MAX_STRINGHE_STRUCT; i++)
                            {
                                oldpos = line.IndexOf(";", pos);
                                // A line with no semicolon, or starting with one, stops at the
                                // first field. That leaves codicenumerico empty, and the TryParse
                                // below rejects it.
                                if (oldpos <= 0) break;
                                if (oldpos > 0)
                                {
                                    if (i == 0) stringa.stringa = line.Substring(pos, oldpos - pos);
                                    if (i == 1) stringa.tooltip = line.Substring(pos, oldpos - pos);
                                    if (i == 2) stringa.shortstring = line.Substring(pos, oldpos - pos);
                                    if (i == 3) stringa.codicenumerico = line.Substring(pos, oldpos - pos);
                                    if (i == 4) stringa.codicemenu = line.Substring(pos, oldpos - pos);
                                    if (i == 5) stringa.vocemenu = line.Substring(pos, oldpos - pos);
                                    if (i == 6)
                                    {
                                        stringa.argomento = line.Substring(pos, oldpos - pos);
                                        if (stringa.argomento == "") stringa.argomento = "-1";
                                    }
                                    if (i == 7)
                                    {
                                        stringa.indiceimmagine = line.Substring(pos, oldpos - pos);
                                        if (stringa.indiceimmagine == "") stringa.indiceimmagine = "-1";
                                    }
                                }
                                pos = oldpos + 1;
                            }
                            // A line whose code is not an integer is skipped, as LoadStringheInd does.
                            int codice;
                            if (int.TryParse(stringa.codicenumerico, out codice) && codice >= limite1 && codice <= limite2) stringhelingua.Add(stringa);
                        }
                    }
                }
                return stringhelingua;


            }
            catch (Exception)
            {
                return stringhelingua;
            }
        }

        /// <summary>
        /// Inserts a newline before the first space and keeps the space, so "Save file as" becomes
        /// "Save", a newline, then " file as". Text with no space, or whose first space is at index
        /// 0, comes back unchanged.
        /// </summary>
        public static string WrapText(string Text)
        {
            string outText = Text;
            int i = outText.IndexOf(" ", 0);
            if (i > 0) outText = outText.Insert(i, "\n");
            return outText;

        }
    }


}
