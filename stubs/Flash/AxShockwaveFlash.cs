// Stand-in for the Shockwave Flash player ActiveX control, which can't run here. It takes the
// movie it is handed at once, as the player does, and shows the movie's name and size.
using System.IO;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    public class AxShockwaveFlash : Label
    {
        private string movie;

        public AxShockwaveFlash()
        {
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        }

        public string Movie
        {
            get { return movie; }
            set
            {
                movie = value;
                if (File.Exists(value))
                {
                    Text = string.Format("{0} ({1} bytes)", Path.GetFileName(value), File.ReadAllBytes(value).Length);
                }
                else
                {
                    Text = value;
                }
            }
        }
    }
}
