/*
 * Captions for a message window: Title, Ok and Cancel get Chinese defaults, Color and Icon start
 * empty, and Msg stays null until it is set.
 */
using WMS.Core.Entity;

namespace WMS.Core.Lang
{
    public class LMsg
    {
        public LMsg()
        {
            this.Title = "消息窗口";
            this.Ok = "确定";
            this.Cancel = "取消";
            this.Color = "";
            this.Icon = "";
        }
        public string Msg { get; set; }
        public string Color { get; set; }
        public string Icon { get; set; }
        public string Title { get; set; }
        public string Ok { get; set; }
        public string Cancel { get; set; }



    }
}
