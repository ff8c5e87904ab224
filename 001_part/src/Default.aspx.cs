/*
 * Renders an image on a dedicated STA thread when the page is first requested, saves a re-encoded
 * JPEG of it to disk, and sends the rendered bytes back as the HTTP response. Page_Load calls
 * DisplayDialog, which starts DisplayDialogInternal on a new thread and waits for it to finish.
 * That thread stores its result in BufferMain, which the request thread then reads. Errors on
 * either thread are written into the response as text.
 */
using System;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.Expressions;
using System.Windows.Media.Imaging;

using System.IO;
using System.Windows;



public partial class _Default : System.Web.UI.Page
{
    /// <summary>
    /// BufferMain
    /// </summary>
    private byte[] _bufferMain;
    public byte[] BufferMain
    {
        get 
        {
            return _bufferMain;
        }
        set 
        {
            _bufferMain = value;
        }
    }
    /// <summary>
    /// Page_Load
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void Page_Load(object sender, EventArgs e)
    {            
        if (!IsPostBack)
        {
            DisplayDialog();
            // A failed render leaves BufferMain null and its error written; the page shows it.
            if (BufferMain == null) return;
            Response.Clear();
            Response.ContentType = @"image/jpeg";
            Response.BufferOutput = true;
            Response.BinaryWrite(BufferMain);
            Response.Flush();
            // Ends the response so that no page markup is added after the image bytes.
            Response.End();
        }
    }

    /// <summary>
    /// DisplayDialog
    /// </summary>
    [STAThread]
    public void DisplayDialog()
    {
        try
        {
            Thread t = new Thread(new ThreadStart(DisplayDialogInternal));
            t.SetApartmentState(ApartmentState.STA);
            t.Name = "DisplayDialog";
            // Exceptions raised inside the new thread do not reach this catch, so
            // DisplayDialogInternal catches its own.
            t.Start();
            // Blocks the request until the render finishes, so BufferMain is set before Page_Load
            // reads it.
            t.Join();
        }
        catch (Exception ex)
        {
            Response.Write(ex.ToString());
        }            
    }

    /// <summary>
    /// DisplayDialogInternal
    /// </summary>
    public void DisplayDialogInternal()
    {
        try
        {
            string fileImgName = @"C:\TestWeb.jpg";
            //// BE AT STA
            RenderBookingGridImage rbgi = new RenderBookingGridImage();
            // BufferMain is set before the file step, so a decode or write failure still leaves
            // the rendered bytes to send.
            BufferMain = rbgi.RenderImage("TESTVALUE");

            Stream st = new MemoryStream(BufferMain);
            JpegBitmapDecoder jbmp = new JpegBitmapDecoder( st, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
            using (Stream nstream = System.IO.File.Create(fileImgName))
            {
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                // Only the first frame is re-encoded.
                encoder.Frames.Add(jbmp.Frames[0]);
                encoder.Save(nstream);
            }
        }
        catch (Exception ex)
        {
            // If RenderImage threw, BufferMain stays unset and this text becomes the page.
            Response.Write(ex.ToString());
        }
    }        
}
