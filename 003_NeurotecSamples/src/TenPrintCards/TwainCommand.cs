namespace Neurotec.Samples.TenPrintCards
{
	/// <summary>
	/// Possible message codes sent from TWAIN to the application.
	/// </summary>
	public enum TwainCommand
	{
		/// <summary>
		/// The command is to be ignored or has already been processed.
		/// </summary>
		Not = -1,
		/// <summary>
		/// The data source received a Null message, which is normal in the course of closing a Data Source.
		/// The application should anticipate this motherhood message.
		/// </summary>
		Null = 0,
		/// <summary>
		/// The Data Source has image data or information about image data ready for the Application.
		/// Respond by executing a memory or native transfer, or a file transfer.
		/// Respond with MSG_ENDXFER and optionally MSG_RESETTLES when transfer(s) are complete.
		/// </summary>
		TransferReady = 1,
		/// <summary>
		/// The Data Source needs to close down either because the user has succeeded in performing a checkin (SUCCESS)
		/// or an unrecoverable condition has occurred (FAILURE). Respond with MSG_CLOSEDSREQ.
		/// </summary>
		CloseRequest = 2,
		/// <summary>
		/// The Source has closed as a result of the user canceling (SUCCESS), a device that no longer responds to
		/// commands from the Source (FAILURE), or a request from the Application (SUCCESS). Respond with MSG_CLOSEDSOK;
		/// on a failure this allows the Application to detect and cancel transfers that can no longer proceed.
		/// </summary>
		CloseOk = 3,
		/// <summary>
		/// The Device has generated an alarm for the Application. Respond with a MSG_GETEVENT to obtain information
		/// about the event, and dismissal information. It is the Application that dismisses the event, NOT the Source.
		/// </summary>
		DeviceEvent = 4
	}
}
