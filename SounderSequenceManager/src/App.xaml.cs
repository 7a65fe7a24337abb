using System.Windows;
namespace SounderSequenceManager
{
	public partial class App : Application
	{
	}

}
