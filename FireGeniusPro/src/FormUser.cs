using System;
using System.Windows.Forms;

namespace FireGeniusPro
{
    /// <summary>
    /// Empty host window: FormMain.tsUsers_Click adds a ucUsers to its Controls and shows it.
    /// </summary>
    public partial class FormUser : Form
    {
        public FormUser()
        {
            InitializeComponent();
        }
    }
}
