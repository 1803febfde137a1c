/*
 * Pairs a sound buffer with the voice record extracted from it. The record is added to a template
 * on request, the list box shows the entry as "Voice", and `Dispose` releases both objects.
 */
using System;
using System.Windows.Forms;
using Neurotec.Biometrics;
using Neurotec.Sound;

namespace Neurotec.Samples.Voices
{
	public class VoiceRecord : AbstractBiometricRecord
	{
		readonly NSoundBuffer _sound;
		readonly NSRecord _record;

		public VoiceRecord(NSoundBuffer sound, NSRecord record)
		{
			_sound = sound;
			_record = record;
		}

		public override void AddToTemplate(NTemplate tmpl)
		{
			// Creates the template's voices section if it has none. A null record adds nothing.
			if (tmpl.Voices == null) tmpl.AddVoices();
			if (_record != null)
			{
				tmpl.Voices.Records.AddCopy(_record);
			}
		}

		// A voice has no image to show.
		public override object CreateView(Panel hostPanel)
		{
			return null;
		}

		public override string ToString()
		{
			return String.Format("Voice");
		}

		public override void Dispose()
		{
			if (_record != null)
			{
				_record.Dispose();
			}
			if (_sound != null)
			{
				_sound.Dispose();
			}
		}
	}
}
