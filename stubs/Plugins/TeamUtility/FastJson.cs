// Stand-in for the TeamUtility FastJson plug-in (the real plug-in is not in the repository).
// GeneralRanking, GeneralShop and GeneralUserFind only import its namespace and call nothing in it;
// a namespace exists only while it holds a type, hence this empty one.
namespace TeamUtility.Serialization.FastJson
{
	internal static class NamespaceHolder
	{
	}
}
