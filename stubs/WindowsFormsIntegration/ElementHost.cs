// Stand-in for WindowsFormsIntegration.dll (WPF interop for Windows Forms, not in Mono): only the
// ElementHost class, as a plain Windows Forms control, so that ucSirene (whose field is an
// ElementHost) and every FireGeniusPro method that names ucSirene can be loaded under Mono. It
// hosts nothing: the WPF editor it should hold (SounderSequenceManager.UserControl1) needs WPF,
// so the Sirene tab itself stays a Windows-only job; its members (Child, ...) are left out on
// purpose. On Windows the real assembly (in the GAC) is loaded in its place. It has the real
// assembly's name, version and public key (WindowsFormsIntegration.pub, delay-signed; Mono does
// not verify strong names), so the program's reference binds to it.
namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
    }
}
