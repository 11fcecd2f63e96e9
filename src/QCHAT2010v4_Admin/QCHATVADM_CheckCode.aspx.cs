/*
 * Serves the login captcha. Each request draws a new four-character code, stores it in the session
 * through MyCache, then draws the same text on a 60x22 PNG and writes only those bytes as the
 * response. Loading the image again replaces the stored code.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace QCHAT2010v4_Admin
{
    /// <summary>
    /// 登陆验证码：随机4位，存入Session CheckCode，输出图片
    /// </summary>
    public class QCHATVADM_CheckCode : System.Web.UI.Page
    {
        private QCHAT_Code.MyCache _mc = new QCHAT_Code.MyCache();

        protected void Page_Load(object sender, EventArgs e)
        {
            // I, O, 0 and 1 are left out, so look-alike pairs cannot appear. 32 symbols over four
            // places give 32^4 = 1,048,576 possible codes.
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            Random rnd = new Random();
            string code = "";
            for (int i = 0; i < 4; i++)
                code += chars[rnd.Next(chars.Length)];
            // Stored before drawing, so the session holds exactly the string the image shows.
            _mc.AddSession("CheckCode", code);

            using (Bitmap image = new Bitmap(60, 22))
            using (Graphics g = Graphics.FromImage(image))
            using (Font font = new Font("DejaVu Sans", 12, FontStyle.Bold))
            {
                g.Clear(Color.White);
                // Six random silver noise lines go down first, so the text drawn next stays on top
                // of them.
                for (int i = 0; i < 6; i++)
                    g.DrawLine(Pens.Silver, rnd.Next(image.Width), rnd.Next(image.Height), rnd.Next(image.Width), rnd.Next(image.Height));
                g.DrawString(code, font, Brushes.DarkBlue, 3, 2);
                g.DrawRectangle(Pens.Gray, 0, 0, image.Width - 1, image.Height - 1);
                MemoryStream ms = new MemoryStream();
                image.Save(ms, ImageFormat.Png);
                // Clears any buffered page output so the body holds nothing but the PNG.
                Response.ClearContent();
                Response.ContentType = "image/png";
                Response.BinaryWrite(ms.ToArray());
            }
        }
    }
}
