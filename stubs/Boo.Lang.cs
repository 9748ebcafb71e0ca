// Stand-in for the Boo runtime (Boo.Lang), which no registry serves: the two collections that
// DataTable and ObjectCache use, on .NET's own ArrayList and Hashtable.
namespace Boo.Lang {
	// A list of objects: IndexOf gives -1 for a missing item, Pop(i) takes item i out, Push appends.
	public class List : System.Collections.ArrayList {
		public List() {
		}
		public List(object[] items, bool owns) : base(items) {
		}
		public object Pop(int index) {
			object item = this[index];
			RemoveAt(index);
			return item;
		}
		public List Push(object item) {
			Add(item);
			return this;
		}
	}

	// A table of objects: a missing key answers null.
	public class Hash : System.Collections.Hashtable {
	}
}
