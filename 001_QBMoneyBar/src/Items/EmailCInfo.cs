/*
 * Carries one e-mail's To, From, CC and BCC address strings, its salutation and its attachment
 * list. All of these are fixed by the constructor and read through getter-only properties, so only
 * Name can be set afterwards.
 */
using QBMoneyBar.DataAccess;

namespace QBMoneyBar.Items
{
	public class EmailCInfo
	{
		private string mName;
		private string mToAddress;
		private string mFromAddress;
		private string mCCAddresses;
		private string mBccAddresses;
		private string mSalutation;
		private string mAttachmentList;

		/// <summary>
		/// Name is not a constructor argument, so it stays null until its setter runs. Arguments
		/// are stored as passed, null included, with no parsing or checks.
		/// </summary>
		public EmailCInfo(string ToAddress, string FromAddress, string CCAddresses, string BccAddresses, string Salutation, string AttachmentList)
		{
			mToAddress = ToAddress;
			mFromAddress = FromAddress;
			mCCAddresses = CCAddresses;
			mBccAddresses = BccAddresses;
			mSalutation = Salutation;
			mAttachmentList = AttachmentList;
		}

		~EmailCInfo(){}

		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}
		
		public string ToAddress
		{
			get { return mToAddress; }
		}
		
		public string FromAddress
		{
			get { return mFromAddress; }
		}
		
		public string CCAddresses
		{
			get { return mCCAddresses; }
		}
		
		public string BccAddresses
		{
			get { return mBccAddresses; }
		}
		
		public string Salutation
		{
			get { return mSalutation; }
		}
		
		public string AttachmentList
		{
			get { return mAttachmentList; }
		}
	}
}
