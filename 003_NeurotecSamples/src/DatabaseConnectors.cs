using System.Data.OracleClient;

namespace Neurotec.Samples.DatabaseConnectors
{
	public static class OracleParameterCollectionExtensions
	{
		// Mono's OracleParameterCollection has no AddWithValue, which OracleDatabaseConnection calls.
		public static OracleParameter AddWithValue(this OracleParameterCollection parameters, string parameterName, object value)
		{
			return parameters.Add(new OracleParameter(parameterName, value));
		}
	}
}
