using System;
using Neurotec.Biometrics;

namespace Neurotec.Samples
{
	/// <summary>
	/// Delegate for progress information (percent done and templates found)
	/// </summary>
	public delegate void IdentificationProgressDelegate(int donePercents, int templatesFound);
}
