/*
 * Keeps the wizard's shared state in static members: captured biometric records, the working
 * template, the matching settings and the last matching results. Captured records wait in the
 * "New" lists until MoveNewTemplatesToTemplates accepts them or ClearNewTemplates drops them.
 * GetTemplateFromRecords builds a template only from accepted records, and ClearData disposes of
 * those records. ResultMessage turns the stored results into text, choosing the formatter by
 * Scenario and UseLocalDb, and for a local verification it runs the match when the property is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Neurotec.Biometrics;
using Neurotec.Biometrics.Client;
using Face = Neurotec.Samples.Faces.FaceRecord;
using Finger = Neurotec.Samples.Fingers.FingerRecord;
using Iris = Neurotec.Samples.Irises.IrisRecord;
using Palm = Neurotec.Samples.Palms.PalmRecord;
using Voice = Neurotec.Samples.Voices.VoiceRecord;
using Neurotec.IO;



namespace Neurotec.Samples
{
	/// <summary>
	/// Every member is static, so all wizard pages read and write one shared copy of this state
	/// until ClearData or the setters change it.
	/// </summary>
	static class WizardData
	{
		private static NTemplate _template;
		private static bool _useLocalDb;
		private static bool _acceleratorMode;
		private static Database _localDatabase;
		private static WizardScenario _scenario;
		private static string _cancelButtonWizardPage;
		private static ClusterClient.MatchingTask _clusterTask;
		private static MatchingResult[] _localMatchingResults;
		private static string _enrollmentResults;
		private static string _templateId;
		private static bool _checkForDuplicates;

		/// <summary>
		/// Each modality has a pending list (New…) and an accepted list, and only the accepted
		/// lists feed GetTemplateFromRecords and ClearData.
		/// </summary>
		public static readonly List<Finger> NewFingers = new List<Finger>();
		public static readonly List<Finger> Fingers = new List<Finger>();
		public static readonly List<Palm> NewPalms = new List<Palm>();
		public static readonly List<Palm> Palms = new List<Palm>();
		public static readonly List<Iris> NewIrises = new List<Iris>();
		public static readonly List<Iris> Irises = new List<Iris>();
		public static readonly List<Face> NewFaces = new List<Face>();
		public static readonly List<Face> Faces = new List<Face>();
        public static readonly List<Voice> NewVoices = new List<Voice>();
		public static readonly List<Voice> Voices = new List<Voice>();

		public static string ErrorMessage = "";

		/// <summary>
		/// AddRange must come before Clear, or the pending records would be lost. The records are
		/// moved rather than disposed, so the accepted lists now hold the same objects.
		/// </summary>
		public static void MoveNewTemplatesToTemplates()
		{
			Fingers.AddRange(NewFingers);
			NewFingers.Clear();
			Palms.AddRange(NewPalms);
			NewPalms.Clear();
			Irises.AddRange(NewIrises);
			NewIrises.Clear();
			Faces.AddRange(NewFaces);
			NewFaces.Clear();
			Voices.AddRange(NewVoices);
			NewVoices.Clear();
		}

		/// <summary>
		/// Pending records are dropped from the lists without Dispose being called on them, unlike
		/// ClearData's handling of accepted records.
		/// </summary>
		public static void ClearNewTemplates()
		{
			NewFingers.Clear();
			NewPalms.Clear();
			NewIrises.Clear();
			NewFaces.Clear();
			NewVoices.Clear();
		}

		/// <summary>
		/// Builds a new template on every call, adding accepted records in a fixed order: faces,
		/// fingers, irises, palms, then voices. Pending records are left out, and with all lists
		/// empty the result is an empty template.
		/// </summary>
		public static NTemplate GetTemplateFromRecords()
		{
			NTemplate tmp = new NTemplate();
			foreach (Face face in Faces)
			{
				face.AddToTemplate(tmp);
			}
			foreach (Finger finger in Fingers)
			{
				finger.AddToTemplate(tmp);
			}
			foreach (Iris iris in Irises)
			{
				iris.AddToTemplate(tmp);
			}
			foreach (Palm palm in Palms)
			{
				palm.AddToTemplate(tmp);
			}
			foreach (Voice voice in Voices)
			{
				voice.AddToTemplate(tmp);
			}
			return tmp;
		}

		public static NTemplate Template
		{
			get { return _template; }
			set { _template = value; }
		}

		/// <summary>
		/// Drops the reference to the working template and disposes of each accepted record before
		/// clearing its list. The pending lists are not touched here.
		/// </summary>
		public static void ClearData()
		{
			_template = null;
			foreach (Finger finger in Fingers)
			{
				finger.Dispose();
			}
			Fingers.Clear();
			foreach (Palm palm in Palms)
			{
				palm.Dispose();
			}
			Palms.Clear();
			foreach (Iris iris in Irises)
			{
				iris.Dispose();
			}
			Irises.Clear();
			foreach (Face face in Faces)
			{
				face.Dispose();
			}
			Faces.Clear();
			foreach (Voice voice in Voices)
			{
				voice.Dispose();
			}
			Voices.Clear();
		}

		public static bool UseLocalDb
		{
			get { return _useLocalDb; }
			set { _useLocalDb = value; }
		}

		public static bool AcceleratorMode
		{
			get { return _acceleratorMode; }
			set { _acceleratorMode = value; }
		}

		public static Database LocalDatabase
		{
			get { return _localDatabase; }
			set { _localDatabase = value; }
		}

		public static WizardScenario Scenario
		{
			get { return _scenario; }
			set { _scenario = value; }
		}

		public static string CancelButtonWizardPage
		{
			get { return _cancelButtonWizardPage; }
			set { _cancelButtonWizardPage = value; }
		}

		public static ClusterClient.MatchingTask ClusterTask
		{
			get { return _clusterTask; }
			set { _clusterTask = value; }
		}

		public static MatchingResult[] LocalMatchingResults
		{
			get { return _localMatchingResults; }
			set { _localMatchingResults = value; }
		}

		public static string EnrollmentResult
		{
			get { return _enrollmentResults; }
			set { _enrollmentResults = value; }
		}

		/// <summary>
		/// In the Verify scenario this value is the key used to look up the stored record in
		/// LocalDatabase.
		/// </summary>
		public static string TemplateId
		{
			get { return _templateId; }
			set { _templateId = value; }
		}

		public static bool CheckForDuplicatesBeforeEnrollment
		{
			get { return _checkForDuplicates; }
			set { _checkForDuplicates = value; }
		}

		#region private functions

		/// <summary>
		/// True only when every bit of toCheck is set in flags. For example, flags Face|Finger with
		/// toCheck Face gives true, while toCheck Face|Iris gives false.
		/// </summary>
		private static bool ContainsFlag(NBiometricType flags, NBiometricType toCheck)
		{
			return ((flags & toCheck) == toCheck);
		}

		/// <summary>
		/// Appends one section for each of the five modalities flagged in details.BiometricType.
		/// Each section holds the modality score, then one line per item numbered by its position
		/// i, starting at 0.
		/// </summary>
		private static void MatchDetailsToString(NMatchingDetails details, StringBuilder taskDetails)
		{
			int i;
			if (ContainsFlag(details.BiometricType, NBiometricType.Face))
			{
				taskDetails.Append("    Face match details:");
				taskDetails.AppendLine(string.Format(" score = {0}", details.FacesScore));
				i = 0;
				foreach (NLMatchingDetails face in details.Faces)
				{
					// A MatchedIndex of -1 marks an item that has no matching counterpart, so only
					// its position is written.
					if (face.MatchedIndex != -1)
					{
						taskDetails.AppendLine(string.Format("    face index {0}: matched with index {1}, score = {2};", i++, face.MatchedIndex, face.Score));
					}
					else
					{
						taskDetails.AppendLine(string.Format("    face index {0}: doesn't match", i++));
					}
				}
			}
			if (ContainsFlag(details.BiometricType, NBiometricType.Finger))
			{
				taskDetails.Append("    Fingerprint match details:");
				taskDetails.AppendLine(string.Format(" score = {0}", details.FingersScore));
				i = 0;
				foreach (NFMatchingDetails finger in details.Fingers)
				{
					if (finger.MatchedIndex != -1)
					{
						taskDetails.AppendLine(string.Format("    fingerprint index {0}: matched with index {1}, score = {2};",
							i++, finger.MatchedIndex, finger.Score));
					}
					else
					{
						taskDetails.AppendLine(string.Format("    fingerprint index: {0}: doesn't match", i++));
					}
				}
			}
			if (ContainsFlag(details.BiometricType, NBiometricType.Iris))
			{
				taskDetails.Append("    Irises match details:");
				taskDetails.AppendLine(string.Format(" score = {0}", details.IrisesScore));
				i = 0;
				foreach (NEMatchingDetails iris in details.Irises)
				{
					if (iris.MatchedIndex != -1)
					{
						taskDetails.AppendLine(string.Format("    irises index: {0}: matched with index {1}, score = {2};",
							i++, iris.MatchedIndex, iris.Score));
					}
					else
					{
						taskDetails.AppendLine(string.Format("    irises index: {0}: doesn't match", i++));
					}
				}
			}
			if (ContainsFlag(details.BiometricType, NBiometricType.Palm))
			{
				taskDetails.Append("    Palmprint match details:");
				taskDetails.AppendLine(string.Format(" score = {0}", details.PalmsScore));
				i = 0;
				foreach (NFMatchingDetails palm in details.Palms)
				{
					if (palm.MatchedIndex != -1)
					{
						taskDetails.AppendLine(string.Format("    palmprint index {0}: matched with index {1}, score = {2};",
							i++, palm.MatchedIndex, palm.Score));
					}
					else
					{
						taskDetails.AppendLine(string.Format("    palmprint index: {0}: doesn't match", i++));
					}
				}
			}
			if (ContainsFlag(details.BiometricType, NBiometricType.Voice))
			{
				taskDetails.Append("    Voice match details:");
				taskDetails.AppendLine(string.Format(" score = {0}", details.VoicesScore));
				i = 0;
				foreach (NSMatchingDetails voice in details.Voices)
				{
					if (voice.MatchedIndex != -1)
					{
						taskDetails.AppendLine(string.Format("    voices index {0}: matched with index {1}, score = {2};",
							i++, voice.MatchedIndex, voice.Score));
					}
					else
					{
						taskDetails.AppendLine(string.Format("    voices index {0}: doesn't match", i++));
					}
				}
			}
			// When none of the five modality bits is set, only the overall score is appended, with
			// no heading.
			if (!ContainsFlag(details.BiometricType, NBiometricType.Face) &&
				!ContainsFlag(details.BiometricType, NBiometricType.Finger) &&
				!ContainsFlag(details.BiometricType, NBiometricType.Iris) &&
				!ContainsFlag(details.BiometricType, NBiometricType.Palm) &&
				!ContainsFlag(details.BiometricType, NBiometricType.Voice))
			{
				taskDetails.AppendLine(string.Format(" score = {0}", details.Score));
			}
		}

		/// <summary>
		/// A null array and an empty array both give "No matches found". Otherwise each result
		/// gives an id/score line, followed by its details when they are present.
		/// </summary>
		private static string LocalMatchingResultsToString(MatchingResult[] results)
		{
			StringBuilder taskDetails = new StringBuilder();

			if (results == null)
			{
				taskDetails.AppendLine("No matches found");
				return taskDetails.ToString();
			}
			else if (results.Length < 1)
			{
				taskDetails.AppendLine("No matches found");
				return taskDetails.ToString();
			}

			foreach (MatchingResult result in results)
			{
				taskDetails.AppendLine(string.Format("Matched with id={0}, score={1}", result.RecordId, result.Score));
				if (result.Details != null)
				{
					MatchDetailsToString(result.Details, taskDetails);
				}
			}
			return taskDetails.ToString();
		}

		/// <summary>
		/// A null task gives a fixed message, and otherwise the text always starts with the task id
		/// and state. Result details are listed only when the state is Finished, and an Error state
		/// adds the task's message.
		/// </summary>
		private static string MatchingTaskToString(ClusterClient.MatchingTask matchingTask)
		{
			if (matchingTask != null)
			{
				StringBuilder taskDetails = new StringBuilder();
				taskDetails.AppendFormat("Task id: {0}", matchingTask.taskId);
				taskDetails.AppendLine();
				taskDetails.AppendFormat("State: {0}", matchingTask.state);
				taskDetails.AppendLine();

				if (matchingTask.state == ClusterClient.MatchingTask.TaskState.Finished)
				{
					// A Finished task with no results gets "No matches found" without a trailing
					// newline, and the next block is skipped because its Length > 0 test fails.
					if (matchingTask.results == null || (matchingTask.results != null && matchingTask.results.Length <= 0))
					{
						taskDetails.Append("No matches found");
					}
				}
				if (matchingTask.state == ClusterClient.MatchingTask.TaskState.Finished && matchingTask.results != null && matchingTask.results.Length > 0)
				{
					taskDetails.AppendLine();
					taskDetails.AppendLine("Matching details:");
					foreach (Neurotec.Cluster.ClusterResults results in matchingTask.results)
					{
						taskDetails.AppendLine(String.Format("Score={0}", results.similarity));
						NMatchingDetails md = null;
						// The raw details bytes are parsed into NMatchingDetails. Any parse
						// exception is swallowed, which leaves md null so the entry is still
						// listed by id without details.
						if (results.md != null && results.md.Length > 0)
						{
							try
							{
								md = new NMatchingDetails(new NBuffer(results.md));
							}
							catch
							{
							}
						}
						taskDetails.AppendLine(String.Format("Matched with id={0}", results.id));
						if (md == null)
						{
							taskDetails.AppendLine();
							continue;
						}
						MatchDetailsToString(md, taskDetails);
						taskDetails.AppendLine();
					}
				}
				if (matchingTask.state == ClusterClient.MatchingTask.TaskState.Error)
				{
					taskDetails.AppendLine(String.Format("Message: {0}", matchingTask.msg));
				}
				return taskDetails.ToString();
			}
			return "Matching task is NULL";
		}

		/// <summary>
		/// Same layout as a local match result, headed by the id that was verified against instead
		/// of a score line.
		/// </summary>
		private static string VerificationResultsToString(NMatchingDetails md, string id)
		{
			StringBuilder taskDetails = new StringBuilder();
			taskDetails.AppendLine(string.Format("Verified against id={0}", id));
			MatchDetailsToString(md, taskDetails);
			return taskDetails.ToString();
		}

		#endregion

		/// <summary>
		/// Computed again on each read, so in the local Verify case every access runs a new
		/// verification of Template against the stored record.
		/// </summary>
		public static string ResultMessage
		{
			get
			{
				switch (Scenario)
				{
					case WizardScenario.Verify:
						if (UseLocalDb)
						{
							// A missing id yields null here, which is reported as text rather than
							// thrown.
							Record rec = LocalDatabase.Records[TemplateId];
							if (rec == null)
							{
								return string.Format("Record with specified id ({0}) not found in the local database. Please check if template ID is correct.", TemplateId);
							}
							// Errors from verification are returned as the message text, so a read
							// of this property does not throw on a failed match.
							try
							{
								NMatchingDetails md;
								LocalMatcher.Instance.Verify(rec.Template, Template, out md);
								return VerificationResultsToString(md, TemplateId);
							}
							catch (Exception exc)
							{
								return exc.Message;
							}
						}
						else
						{
							// Verification runs only against the local database, and the cluster
							// path returns this notice instead.
							return "Remote matcher doesn't support verification (1:1).";
						}
					case WizardScenario.Identify:
					case WizardScenario.Enroll:
						if (UseLocalDb)
						{
							return LocalMatchingResultsToString(LocalMatchingResults);
						}
						else
						{
							return MatchingTaskToString(ClusterTask);
						}
					default:
						// Any scenario other than Verify, Identify or Enroll makes this getter
						// throw.
						throw new Exception("Result message not suported for selected scenario");
				}
			}
		}
	}
}
