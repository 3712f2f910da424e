namespace Kepler {
	/// <summary>
	/// ProfileComparer [class]
	/// </summary>
	public class ProfileComparer : global::System.Collections.IComparer {
		/// <summary>
		/// Orders by display string ignoring case, so "abc" and "ABC" compare as equal, and the
		/// sort may leave their relative order arbitrary.
		/// </summary>
		public virtual unsafe int Compare(global::System.Object x, global::System.Object y) {
			global::System.String strA;
			strA = ((ProfileObject) x).ToString();
			return global::System.String.Compare(strA, ((ProfileObject) y).ToString(), true);
		}
	}
	/// <summary>
	/// Profiles [class]
	/// </summary>
	public partial class Profiles {
		public global::System.Collections.ArrayList arrProfiles;
		public static global::System.String stPROFILEEXT = ".xml";
		private static global::System.String LTI_PROFILES_FOLDER = "etc\\profiles";
		private static global::System.String USER_PROFILES_FOLDER = "profiles";
		private static global::System.String NPJE_PROFILE = "lti_npje.xml";
		/// <summary>
		/// Profiles [constructor]
		/// </summary>
		public unsafe Profiles() {
			global::System.Collections.ArrayList a;
			a = new global::System.Collections.ArrayList();
			this.arrProfiles = a;
			a.Clear();
		}
		/// <summary>
		/// LoadProfiles [inst_method: public]
		/// </summary>
		public unsafe StatusENUM LoadProfiles() {
			StatusENUM val;
			StatusENUM val2;
			global::System.String pfolder;
			global::System.String lTI_PROFILES_FOLDER;
			// Clears first so a repeated load never duplicates entries; shipped profiles load
			// before user profiles, and then the combined list is sorted.
			this.arrProfiles.Clear();
			lTI_PROFILES_FOLDER = GetLTIProfilesFolder();
			val = this.LoadProfilesFromFolder(lTI_PROFILES_FOLDER);
			pfolder = GetUserProfilesFolder();
			val2 = this.LoadProfilesFromFolder(pfolder);
			this.SortProfileList();
			// LOAD_WARN is returned if either folder fails, while the profiles that did load are
			// kept.
			if ((val2 == StatusENUM.LOAD_OK) && (val == StatusENUM.LOAD_OK)) {
				return StatusENUM.LOAD_OK;
			}
			return StatusENUM.LOAD_WARN;
		}
		/// <summary>
		/// IsProfileInList [inst_method: public]
		/// </summary>
		public unsafe bool IsProfileInList(global::System.String stName, ref ProfileObject pReturn) {
			global::System.Int32 iLen;
			global::System.Int32 i;
			ProfileObject p;
			if ((this.arrProfiles == null) || (stName == null) || (stName.Length == 0)) {
				return false;
			}
			bool flag;
			flag = false;
			iLen = this.arrProfiles.Count;
			for (i = 0; i < iLen; i++) {
				p = (ProfileObject) this.arrProfiles[i];
				// Unlike the sort, this lookup is case-sensitive and compares stDisplayName, and
				// the first match wins.
				if ((p != null) && (global::System.String.Compare(stName, p.stDisplayName) == 0)) {
					flag = true;
					// A match is copied into the caller's object, so the list entry itself is not
					// handed out.
					p.CopyTo(ref pReturn);
					break;
				}
			}
			return flag;
		}
		/// <summary>
		/// IsProfileInList [inst_method: public]
		/// </summary>
		public unsafe bool IsProfileInList(global::System.String stName) {
			ProfileObject p;
			p = null;
			// A temporary receiver for the copy, disposed once the lookup is done.
			p = new ProfileObject();
			bool flag;
			flag = this.IsProfileInList(stName, ref p);
			if (p != null) {
				((global::System.IDisposable) p).Dispose();
			}
			return flag;
		}
		/// <summary>
		/// SortProfileList [inst_method: public]
		/// </summary>
		public unsafe void SortProfileList() {
			ProfileComparer comparer;
			global::System.IDisposable disp;
			comparer = new ProfileComparer();
			this.arrProfiles.Sort(comparer);
			disp = comparer as global::System.IDisposable;
			if (disp != null) {
				disp.Dispose();
			}
		}
		/// <summary>
		/// GetLTIProfilesFolder [meth: public]
		/// </summary>
		public static unsafe global::System.String GetLTIProfilesFolder() {
			global::System.String pfolder;
			global::System.Exception pEx;
			pEx = null;
			pfolder = Strings.AssembleFileName(Strings.JustPath(GxUtils.GetGeoAppDir()), LTI_PROFILES_FOLDER, null);
			// A failure to create the folder is recorded in Globals.ERROR_MESSAGE rather than
			// thrown, and the path is still returned.
			if (!global::System.IO.Directory.Exists(pfolder)) {
				try {
					global::System.IO.Directory.CreateDirectory(pfolder);
				}
				catch (global::System.Exception ex) {
					pEx = ex;
					Globals.ERROR_MESSAGE = pEx.Message;
				}
			}
			return pfolder;
		}
		/// <summary>
		/// GetUserProfilesFolder [meth: public]
		/// </summary>
		public static unsafe global::System.String GetUserProfilesFolder() {
			global::System.String pfolder;
			global::System.Exception pEx;
			pEx = null;
			pfolder = GxUtils.GetVersionedMyDocumentsDir(USER_PROFILES_FOLDER);
			// Same rule as the shipped folder: the path is returned even when CreateDirectory
			// fails.
			if (!global::System.IO.Directory.Exists(pfolder)) {
				try {
					global::System.IO.Directory.CreateDirectory(pfolder);
				}
				catch (global::System.Exception ex) {
					pEx = ex;
					Globals.ERROR_MESSAGE = pEx.Message;
				}
			}
			return pfolder;
		}
		/// <summary>
		/// LoadLTIProfiles [meth: private]
		/// </summary>
		private unsafe StatusENUM LoadLTIProfiles() {
			global::System.String ltiFolder;
			ltiFolder = GetLTIProfilesFolder();
			return this.LoadProfilesFromFolder(ltiFolder);
		}
		/// <summary>
		/// LoadUserProfiles [meth: private]
		/// </summary>
		private unsafe StatusENUM LoadUserProfiles() {
			global::System.String profileFolder;
			profileFolder = GetUserProfilesFolder();
			return this.LoadProfilesFromFolder(profileFolder);
		}
		/// <summary>
		/// Reset [meth: private]
		/// </summary>
		private unsafe void Reset() {
			this.arrProfiles.Clear();
		}
	}
}
