namespace DevExpress.UserSkins {
	public class Temp2 {
		public Temp2() {}
		public string[] SkinInfo1 {
			get {
				// Each read builds a new two-element array, so changes by callers never persist.
				string[] SkinInfo = new string[2];
				SkinInfo[0] = "Temp2";
				SkinInfo[1] = "temp2.";
				return SkinInfo;
			}
		}
	}
}
