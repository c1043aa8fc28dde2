using System.Drawing;

namespace RaldeRen.TextImExport.Properties
{
	/// <summary>
	/// The images of the dialogs' buttons and the program icon. The original image files are not
	/// in the tree; each image is a plain 16x16 picture drawn here.
	/// </summary>
	internal static class Resources
	{
		internal static Icon Program => SystemIcons.Application;

		internal static Bitmap Delete => Draw(Color.Firebrick);
		internal static Bitmap DeselectAll => Draw(Color.Gray);
		internal static Bitmap Exit => Draw(Color.DarkRed);
		internal static Bitmap Export => Draw(Color.SteelBlue);
		internal static Bitmap Help => Draw(Color.RoyalBlue);
		internal static Bitmap Import => Draw(Color.SeaGreen);
		internal static Bitmap SelectAll => Draw(Color.DarkGreen);
		internal static Bitmap Settings => Draw(Color.DimGray);

		private static Bitmap Draw(Color color)
		{
			var bitmap = new Bitmap(16, 16);
			using (var graphics = Graphics.FromImage(bitmap))
			using (var brush = new SolidBrush(color))
				graphics.FillRectangle(brush, 3, 3, 10, 10);
			return bitmap;
		}
	}
}
