/*
 * Written by hand in place of a generated resources class: each property reads the file of the
 * same name that the project embeds from src/Resources.
 */
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Neurotec.SampleExplorer.Properties
{
	internal class Resources
	{
		/// <summary>
		/// Looks the name up among this assembly's embedded resources, so it must match the
		/// embedded name exactly, including the extension.
		/// </summary>
		private static Stream Open(string name)
		{
			return Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
		}

		private static Bitmap GetImage(string name)
		{
			// The bytes are copied into a memory stream because a Bitmap needs its source stream
			// to stay open for its lifetime, and the resource stream is closed when the using
			// block ends.
			MemoryStream ms = new MemoryStream();
			using (Stream s = Open(name + ".png"))
			{
				s.CopyTo(ms);
			}
			return new Bitmap(ms);
		}

		private static string GetText(string name)
		{
			using (StreamReader reader = new StreamReader(Open(name + ".css")))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Each getter reads and decodes the resource again, so every access returns a new Bitmap
		/// that the caller owns.
		/// </summary>
		internal static Bitmap thumb { get { return GetImage("thumb"); } }
		internal static Bitmap results_frame { get { return GetImage("results_frame"); } }
		internal static Bitmap results_noframe { get { return GetImage("results_noframe"); } }
		internal static Bitmap results_highlight { get { return GetImage("results_highlight"); } }
		internal static Bitmap type_sample { get { return GetImage("type_sample"); } }
		internal static Bitmap type_tutorial { get { return GetImage("type_tutorial"); } }
		internal static Bitmap spacer { get { return GetImage("spacer"); } }
		/// <summary>
		/// The text getters read the whole ".css" resource into one string.
		/// </summary>
		internal static string style { get { return GetText("style"); } }
		internal static string styleEx { get { return GetText("styleEx"); } }
	}
}
