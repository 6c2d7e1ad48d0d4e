using System;

namespace Network.SMTP
{
	/// <summary>
	/// Counts results by code: statescnt[code]. Code 0 is not checked and code 1 is OK; every
	/// other code counts as failed.
	/// </summary>
	[Serializable]
	public class SendingManager
	{
		public int CountTotal = 0;
		public int[] statescnt = new int[32];

		public int CountProcessed
		{
			get
			{
				int count = 0;
				foreach (int stateCount in statescnt)
					count += stateCount;
				return count;
			}
		}

		public int CountOK
		{
			get{ return statescnt[1]; }
		}

		public int CountFailed
		{
			get{ return CountProcessed - CountOK - statescnt[0]; }
		}

		public void Add(int code)
		{
			if (code >= statescnt.Length)
				Array.Resize(ref statescnt, code + 1);
			statescnt[code]++;
		}
	}
}
