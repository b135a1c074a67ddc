// Stand-in for Unity's Boo.Lang library (NuGet doesn't serve it): Hash is a Hashtable.
namespace Boo.Lang {
	public class Hash : System.Collections.Hashtable { }
}
