using System;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Printing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

/// <summary>
/// Interaction logic for RenderBookingGridImage.xaml
/// </summary>
public partial class RenderBookingGridImage : Window
{

  public RenderBookingGridImage()
  {
    InitializeComponent();
  }

  private void OnLoad(object sender, RoutedEventArgs e)
  {

  }

  private void updateSummary(Object sender, RoutedEventArgs e)
  {
   
  }

  /// <summary>
  /// passedInVar is never used; the drawn text is always fixed.
  /// </summary>
  public byte[] RenderImage(string passedInVar){

      TextBlock textToAdd = new TextBlock();
      textToAdd.Width = 400;
      textToAdd.Height = 200;

      textToAdd.TextAlignment = System.Windows.TextAlignment.Center;
      textToAdd.Text = "Text added via code...";
      textToAdd.FontSize = 30;
      textToAdd.Foreground = System.Windows.Media.Brushes.Blue;

      //Add text block to visual tree
      InnerCanvas.Children.Add(textToAdd);

      //Force visual refresh
      InnerCanvas.UpdateLayout();


      //Re-Setting Actual Height and Width
      Canvas canvas = (Canvas)this.FindName("InnerCanvas");
      // Measure and Arrange with the canvas's own 280x64 size set ActualWidth/ActualHeight, which
      // the bitmap size below is taken from; without a layout pass they can be 0.
      canvas.Measure(new Size((int)canvas.Width, (int)canvas.Height));
      canvas.Arrange(new Rect(new Size((int)canvas.Width, (int)canvas.Height)));
      // Render 
      int iActualHeight = (int)InnerCanvas.ActualHeight;
      int iActualWidth = (int)InnerCanvas.ActualWidth;

      //Setup render engine
      RenderTargetBitmap rtb = new RenderTargetBitmap(iActualWidth, iActualHeight, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
      // Only the 280x64 canvas area is captured; the 400x200 text block is clipped to it.
      rtb.Render(InnerCanvas);

      //Encoder the jpeg.
      JpegBitmapEncoder encoder = new JpegBitmapEncoder();
      encoder.Frames.Add(BitmapFrame.Create(rtb));

      byte[] imageStreamBytes;
      using (MemoryStream stream = new MemoryStream())
      {
        encoder.Save(stream);
        imageStreamBytes = stream.ToArray();
      }

      //Kill the threads as a cleanup.
      // Encoder and bitmap were created on the calling thread; its dispatcher is shut down only
      // when it is not the application's own, as it is when called from a button click.
      if (encoder.Dispatcher.Thread.IsAlive == true && encoder.Dispatcher != Application.Current?.Dispatcher)
      {
        encoder.Dispatcher.InvokeShutdown();
      }

      if (rtb.Dispatcher.Thread.IsAlive == true && rtb.Dispatcher != Application.Current?.Dispatcher)
      {
        rtb.Dispatcher.InvokeShutdown();
      }

      encoder = null;
      rtb = null;

      return imageStreamBytes;

  }//EndMethod

  private void Run_Click(object sender, RoutedEventArgs e)
  {
    byte[] bRender = RenderImage("VARTEST");
    string filePath = "C:\\TestApplication.jpg";

    Stream strmImageDecode = new MemoryStream(bRender);
    // Decoding and re-encoding writes a second lossy JPEG pass rather than the returned bytes
    // directly.
    JpegBitmapDecoder decoder = new JpegBitmapDecoder(strmImageDecode, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);

    using (Stream stream = File.Create(filePath))
    {
      var encoder = new JpegBitmapEncoder();
      encoder.Frames.Add(decoder.Frames[0]);
      encoder.Save(stream);
    }

    // Opens the file with whatever program is registered for .jpg.
    System.Diagnostics.Process.Start(filePath);

  }//EndMethod



}//EndClass
