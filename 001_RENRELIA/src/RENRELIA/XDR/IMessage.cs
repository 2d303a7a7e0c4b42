namespace RENRELIA.XDR
{
	/// <summary>
	/// This is the base of every protocol message. Serializer embeds one through these members.
	/// </summary>
	public abstract class IMessage
	{
		public abstract int GetID();
		public abstract string GetName();
		public abstract int GetLength();
		public abstract void Save( System.IO.BinaryWriter stream );
		public abstract void Load( System.IO.BinaryReader stream );
		public abstract void SetSubMessageFlag( bool bSubMessageFlag );
		public abstract bool GetSubMessageFlag();
	}
}
