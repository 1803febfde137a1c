// Stand-in for the cluster client library (see README, "Stand-ins"): matching parameters sent with a task,
// each a value for a parameter id within a part (0 holds the general ones: 100 threshold, 200 fusion type).
using System.Collections.Generic;
using System.IO;

namespace Neurotec.Cluster
{
	public class MatchingParameters
	{
		private readonly Dictionary<ulong, long> _values = new Dictionary<ulong, long>();

		public void AddParameter(uint part, uint id, uint value)
		{
			_values[Key(part, id)] = value;
		}

		public void AddParameter(uint part, uint id, int value)
		{
			_values[Key(part, id)] = value;
		}

		public void AddParameter(uint part, uint id, byte value)
		{
			_values[Key(part, id)] = value;
		}

		internal bool TryGetValue(uint part, uint id, out long value)
		{
			return _values.TryGetValue(Key(part, id), out value);
		}

		internal void Write(BinaryWriter w)
		{
			w.Write(_values.Count);
			foreach (KeyValuePair<ulong, long> pair in _values)
			{
				w.Write(pair.Key);
				w.Write(pair.Value);
			}
		}

		internal static MatchingParameters Read(BinaryReader r)
		{
			MatchingParameters parameters = new MatchingParameters();
			for (int i = r.ReadInt32(); i > 0; i--)
			{
				parameters._values[r.ReadUInt64()] = r.ReadInt64();
			}
			return parameters;
		}

		private static ulong Key(uint part, uint id)
		{
			return ((ulong)part << 32) | id;
		}
	}
}
