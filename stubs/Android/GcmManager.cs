// Stand-in for the Android push-notification plugin (Java class jp.clinks.lib.gcm.GcmManager).
// The push service is not reached: registering makes a registration id of its own.
using System;

namespace jp.clinks.lib.gcm
{
	public class GcmManager
	{
		readonly string senderId;
		string registrationId = string.Empty;

		public GcmManager(string senderId)
		{
			this.senderId = senderId;
		}

		public void regist()
		{
			registrationId = senderId + ":" + Guid.NewGuid().ToString("N");
		}

		public string getRegisterationId()
		{
			return registrationId;
		}
	}
}
