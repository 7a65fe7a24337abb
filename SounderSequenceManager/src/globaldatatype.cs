/*
 * Holds shared application values: a language string, a DateTime, a struct of one string and one
 * string array, and a holder of two ArrayLists.
 */
using System;
using System.Timers;


namespace SounderSequenceManager
{
    public class globaldatatype
    {
        public struct TipoCentrale
        {
            public string nome;
            public string[] modello;
        }

        public string LinguaCorrente;

        public DateTime RegInim;

        public StringheGlobaliType StringheGlobali;


        public globaldatatype()
        {
            // StringheGlobali is created here and its two lists in its own constructor, so both
            // lists are empty, not null, on a new instance.
            StringheGlobali = new StringheGlobaliType();
        }

        public class StringheGlobaliType
        {
            public System.Collections.ArrayList stringhelingua;
            public System.Collections.ArrayList stringhelinguaInd;

            public StringheGlobaliType()
            {
                stringhelingua = new System.Collections.ArrayList();
                stringhelinguaInd = new System.Collections.ArrayList();
            }
        }
    }
}
