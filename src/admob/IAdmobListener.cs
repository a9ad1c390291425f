namespace admob
{
	
	/**
	 * Implemented by anyone who wants to listen to Admob events.
	 */
	internal interface IAdmobListener
	{
		
		/**
		 * Admob event
		 */
		void onAdmobEvent(string adtype, string eventName, string paramString);
	}
}
