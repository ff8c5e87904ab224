using System.Windows.Controls;
using System.Printing;
using System.Windows;

namespace ImageRenderLib
{
  /// <summary>
  /// Interaction logic for App.xaml
  /// </summary>
  public partial class App : Application
  {


  }//EndClass
}
