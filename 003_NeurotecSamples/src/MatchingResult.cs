/*
 * An immutable record of one identification hit: the record id, its score and the matching
 * details, all set only by the constructor.
 */
using Neurotec.Biometrics;

namespace Neurotec.Samples
{
	/// <summary>One hit of a local identification.</summary>
	public class MatchingResult
	{
		public MatchingResult(string recordId, int score, NMatchingDetails details)
		{
			RecordId = recordId;
			Score = score;
			Details = details;
		}

		public string RecordId { get; private set; }

		public int Score { get; private set; }

		public NMatchingDetails Details { get; private set; }
	}
}
