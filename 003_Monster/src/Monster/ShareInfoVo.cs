/*
 * Holds share content: title, text, icon, title and image links, share link and QR image link.
 * Each key is read with string.Empty as the second argument, not the prior value, so every read
 * assigns all seven fields.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class ShareInfoVo: BaseVo
	{
		public string title;
		public string content;
		public string icon;
		public string titleurl;
		public string imageurl;
		public string share_url;
		public string qr_image_url;

		public ShareInfoVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			title = getStr ("title", string.Empty);
			content = getStr ("content", string.Empty);
			icon = getStr ("icon", string.Empty);
			titleurl = getStr ("titleurl", string.Empty);
			imageurl = getStr ("imageurl", string.Empty);
			share_url = getStr ("share_url", string.Empty);
			qr_image_url = getStr ("qr_image_url", string.Empty);
		}
	}
}
