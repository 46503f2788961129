/*
 * One help-menu link entry: label, target path or URL, icon.
 */
using System.Drawing;

namespace SARS2
{
    public class LinkMenu
    {
        public string menuname;
        public string link;
        public Icon icon;
    }
}
