using System;
using System.Collections.Generic;
using RenmeVio.LORRAVAN;
using System.Reflection;
using RenmeVio.Communication.ServiceModel.Utilities;
using System.IO;

namespace RenmeVio.Data.Utilities
{
	/// <summary>
	/// Data utility
	/// </summary>
	public static class GeneralUtility
	{
		/// <summary>
		/// Gets all data objects
		/// </summary>
		/// <returns>List of all data objects</returns>
		public static List<Type> GetKnownTypes()
		{
			List<Type> knownTypes = new List<Type>();

			// Only types from the assembly holding BaseObject are scanned, and only subclasses of
			// BaseObjectSimple (not the class itself) are returned.
			Assembly assembly = Assembly.GetAssembly(typeof(BaseObject));
			Type[] assemblyTypes = assembly.GetTypes();

			// Get types in this assembly that have
			// a base type of BaseObjectSimple
			foreach (Type type in assemblyTypes)
			{
				if (type.IsSubclassOf(typeof(BaseObjectSimple)))
				{
					knownTypes.Add(type);
				}
			}

			return knownTypes;
		}

		/// <summary>
		/// Determines whether an object is visible for the user.
		/// </summary>
		/// <param name="user">The user which wants to see the object.</param>
		/// <param name="iOwnerID">The owner of the object.</param>
		/// <param name="objectOwnerID">The owner of an specific target object.</param>
		/// <returns>Boolean value.</returns>
		public static bool IsObjectVisibleToUser(Users user, Guid iOwnerID, Nullable<Guid> objectOwnerID)
		{
			// An object with no owner is visible to everyone; an owned object is visible only to
			// its owner or when the owner equals iOwnerID.
			if (
				objectOwnerID != null &&
				!(user.ObjectID == (Guid)objectOwnerID) 
				&& 
				!(iOwnerID == (Guid)objectOwnerID)
			)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Determines whether a specified user owns an object
		/// </summary>
		/// <param name="bObj">The object to check for ownership.</param>
		/// <param name="userID">The user ID to check for.</param>
		/// <returns>Boolean value.</returns>
		public static bool IsUserOwned(BaseObject bObj, Guid userID)
		{
			// The object is owned when it was created by the user
			if(bObj.UserCreate != null && 
				(Guid)(bObj.UserCreate) == userID)
			{
				// An object with no recorded creator is never treated as owned.
				return true;
			}

			return false;
		}

		/// <summary>
		/// Creates a user token. This byte array is used to authenticate
		/// the user at each request.
		/// </summary>
		/// <param name="aUsername">The username that has to be wrapped in the token.</param>
		/// <param name="aPassword">The password that has to be wrapped in the token.</param>
		/// <returns></returns>
		public static byte[] CreateUserCredentialToken(string aUsername, string aPassword)
		{
			Communication.ServiceModel.UserCredentialsStorage ucs =
				new Communication.ServiceModel.UserCredentialsStorage(aUsername, aPassword);

			// The cast assumes Serialize returns a MemoryStream; any other stream type throws
			// InvalidCastException here.
			using (MemoryStream memStream = (MemoryStream)
				SerializationUtility.Serialize(ucs, GeneralUtility.GetKnownTypes()))
			{
				// Serialization leaves the position at the end, so it is reset before reading the
				// whole buffer back.
				memStream.Position = 0;
				// Convert.ToInt32 throws OverflowException if the serialized data exceeds
				// Int32.MaxValue bytes.
				int iSize = Convert.ToInt32(memStream.Length);
				byte[] retVal = new byte[iSize];

				memStream.Read(retVal, 0, iSize);
				return retVal;
			}
		}
	}
}
