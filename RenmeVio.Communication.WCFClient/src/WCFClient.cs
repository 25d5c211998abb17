using System.ServiceModel;
using RenmeVio.Communication.ServiceModel;
using RenmeVio.Communication.WCFClient.Authorization;
using RenmeVio.Communication.WCFClient.Register;
using RenmeVio.Communication.WCFClient.UserRelated;
using RenmeVio.Communication.WCFClient.DataTransfer;
using RenmeVio.Communication.WCFClient.Statistics;
using RenmeVio.Communication.WCFClient.Update;

namespace RenmeVio.Communication.WCFClient
{
	/// <summary>
	/// Gets clients.
	/// </summary>
	public static class WCFClient
	{
		/// <summary>
		/// Gets a WHAuthorizationClient.
		/// </summary>
		/// <param name="strUserName">The user name.</param>
		/// <param name="strPassword">The password.</param>
		/// <returns>A WHAuthorizationClient.</returns>
		public static WHAuthorizationClient GetAuthorizationClient(string strUserName, string strPassword)
		{
			WHAuthorizationClient objClient = new WHAuthorizationClient();
			ClientProxy<IWHAuthorization>.Configure(objClient);
			// The caller owns the returned client and must close or abort it after use.
			// Credentials are set before any call because WCF rejects changes to them once the
			// client has opened.
			objClient.ClientCredentials.UserName.UserName = strUserName;
			objClient.ClientCredentials.UserName.Password = strPassword;
			return objClient;
		}

		/// <summary>
		/// Gets a WHRegisterClient.
		/// </summary>
		/// <returns>A WHRegisterClient.</returns>
		public static WHRegisterClient GetRegisterClient()
		{
			WHRegisterClient objClient = new WHRegisterClient();
			ClientProxy<IWHRegister>.Configure(objClient);
			return objClient;
		}

		/// <summary>
		/// Gets a WHUserRelatedClient.
		/// </summary>
		/// <param name="strUserName">The user name.</param>
		/// <param name="strPassword">The password.</param>
		/// <returns>A WHUserRelatedClient.</returns>
		public static WHUserRelatedClient GetUserRelatedClient(string strUserName, string strPassword)
		{
			// The user name and password go on this client's own credentials, so each call to this
			// factory needs the pair again.
			WHUserRelatedClient objClient = new WHUserRelatedClient();
			ClientProxy<IWHUserRelated>.Configure(objClient);
			objClient.ClientCredentials.UserName.UserName = strUserName;
			objClient.ClientCredentials.UserName.Password = strPassword;
			return objClient;
		}

		/// <summary>
		/// Gets a WHDataTransferClient.
		/// </summary>
		/// <returns>A WHDataTransferClient.</returns>
		public static WHDataTransferClient GetDataTransferClient()
		{
			// Unlike the other factories, this client is not passed to ClientProxy.Configure, so
			// only the default endpoint configuration applies.
			WHDataTransferClient objClient = new WHDataTransferClient();
			return objClient;
		}

		/// <summary>
		/// Gets a WHUpdateClient.
		/// </summary>
		/// <returns>A WHUpdateClient.</returns>
		public static WHUpdateClient GetUpdateClient()
		{
			WHUpdateClient objClient = new WHUpdateClient();
			ClientProxy<IWHUpdate>.Configure(objClient);
			return objClient;
		}

		/// <summary>
		/// Gets a WHStatisticsClient.
		/// </summary>
		/// <returns>A WHStatisticsClient.</returns>
		public static WHStatisticsClient GetStatisticsClient()
		{
			WHStatisticsClient objClient = new WHStatisticsClient();
			ClientProxy<IWHStatistics>.Configure(objClient);
			return objClient;
		}
	}
}
