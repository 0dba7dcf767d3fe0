namespace Talmenix.ParentCenter.Data
{
	public class ParentCenterData
	{
		/// <summary>
		/// The child's age as the age picker saved it; 0 until an age is picked.
		/// </summary>
		public static int BabyAge
		{
			get { return StorageData.PlayerAge; }
		}
	}
}
