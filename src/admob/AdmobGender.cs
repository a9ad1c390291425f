namespace admob
{
	
	
	/**
	 * Class that defines several constants where the SDK understands different types of Gender
	 */
	public class AdmobGender
	{
		/** Male */
		public static readonly int MALE = 1;
		
		/** Female */
		public static readonly int FEMAIL = 2;
	}
}
