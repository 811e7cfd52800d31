/*
 * Abstract base that exposes a name through Name, GetLabel and ToString; only this class may
 * assign it.
 */
namespace Spine {
	abstract public class NamedItem {
		#region Getter & Setter

		string name;
		public string Name { get { return name; } private set { name = value; } }

		public string GetLabel () {
			return name;
		}

		#endregion

		public override string ToString () {
			return Name;
		}
	}
}
