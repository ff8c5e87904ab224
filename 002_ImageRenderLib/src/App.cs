/*
 * Defines an application class whose empty constructor adds nothing beyond the base Application.
 */
using System.Windows;

public class App : Application
{

  public App()
  {
  }

}//EndClass
