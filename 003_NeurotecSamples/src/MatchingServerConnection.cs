/*
 * Holds a matching server's address, client port and admin port as plain mutable values. The
 * constructor sets all three, and the properties store and return them without any validation or
 * conversion.
 */
namespace Neurotec.Samples
{
   public class MatchingServerConnection 
   {
      private string _address;
      public string Address
      {
         get { return _address; }
         set { _address = value; }
      }
      
      private int _clientPort;
      public int ClientPort
      {
         get { return _clientPort; }
         set { _clientPort = value; }
      }

      private int _adminPort;
      public int AdminPort
      {
         get { return _adminPort; }
         set { _adminPort = value; }
      }

      public MatchingServerConnection(string address, int clientPort, int adminPort)
      {
         _address = address;
         _clientPort = clientPort;
         _adminPort = adminPort;
      }
   }
}
