/*
 * Holds settings passed between forms: the current language name, a DateTime, a struct pairing a
 * name with a string array, and the StringheGlobali container, which the constructor creates with
 * empty lists.
 */
using System;
using System.Collections;
using System.Windows.Forms;
namespace FireGeniusPro
    {
    public class globaldatatype
        {
        public string LinguaCorrente;
        public DateTime RegInim;
        public struct TipoCentrale
            {
            public string nome;
            public string[] modello;
            }

        public class StringheGlobaliType
            {
            //Variabili per gestione stringhe   
            public ArrayList stringhelingua;
            public ArrayList stringhelinguaInd;
            /// <summary>
            /// Both ArrayLists exist from construction, so readers of StringheGlobali get empty
            /// lists rather than null unless a list is reassigned.
            /// </summary>
            public StringheGlobaliType()
                {
                stringhelingua = new ArrayList(); 
                stringhelinguaInd = new ArrayList();
                }
            }
        public StringheGlobaliType StringheGlobali;

        public globaldatatype()
            {
            StringheGlobali = new StringheGlobaliType();
            }
        
        }
    }
