/*
 * Stores a width and height pair, with value equality and binary or XML serialization. Binary Read
 * takes Height before Width, the same order Write uses.
 */
namespace Syrator.Foundation {
	public class SizeInfo : ISerialize, IXmlSerialize {
		public int Height { get; set; }

		public int Width { get; set; }

		public SizeInfo() {
		}

		public SizeInfo(int width, int height) {
			Width = width;
			Height = height;
		}

		/// <summary>
		/// The static object.Equals handles null operands before it calls the override below.
		/// </summary>
		public static bool operator !=(SizeInfo? sizeInfo1, SizeInfo? sizeInfo2) => !Equals(sizeInfo1, sizeInfo2);

		public static bool operator ==(SizeInfo? sizeInfo1, SizeInfo? sizeInfo2) => Equals(sizeInfo1, sizeInfo2);

		public override bool Equals(object? obj) {
			if (obj == null) {
				return false;
			}
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			// Types must match exactly, so a subclass with the same size is not equal.
			if (GetType() != obj.GetType()) {
				return false;
			}
			var target = (SizeInfo)obj;
			if (Height != target.Height || Width != target.Width) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// XOR ignores order: 3 by 4 and 4 by 3 both give the hash 7.
		/// </summary>
		public override int GetHashCode() => Height.GetHashCode() ^ Width.GetHashCode();


		void ISerialize.Read(IReader reader) {
			Height = reader.ReadInt32();
			Width = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer) {
			writer.WriteInt32(Height);
			writer.WriteInt32(Width);
		}

		void IXmlSerialize.Read(IXmlReader reader) {
			// When an element is missing, the current value is kept as the default.
			Height = reader.ReadInt32("Height", Height);
			Width = reader.ReadInt32("Width", Width);
		}
		void IXmlSerialize.Write(IXmlWriter writer) {
			writer.WriteInt32("Height", Height);
			writer.WriteInt32("Width", Width);
		}
	}
}
