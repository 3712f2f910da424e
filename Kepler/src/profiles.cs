/*
 * Keeps the session's list of encoding profiles and reads them from XML files. LoadProfiles
 * empties arrProfiles, loads every profile file from the application's profile folder and then
 * from the user's, and sorts the result. The sort uses ProfileComparer, a case-insensitive
 * comparison of each entry's string form. The folder lookups create a missing folder and record
 * any failure in Globals.ERROR_MESSAGE instead of throwing. LoadProfileFile turns one file into a
 * ProfileObject or null, and IsProfileInList finds an entry by its exact display name.
 */
namespace Kepler {
	/// <summary>
	/// ProfileComparer [class]
	/// </summary>
	public class ProfileComparer : global::System.Collections.IComparer {
		/// <summary>
		/// Both arguments must be non-null ProfileObject instances; ordering ignores case, so
		/// "alpha" sorts before "Beta".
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
		/// <summary>
		/// Shared list of ProfileObject entries, kept sorted; the dialogs add to it, index into it
		/// and replace entries in place.
		/// </summary>
		public global::System.Collections.ArrayList arrProfiles;
		/// <summary>
		/// Used both as the file dialogs' default extension and in the "*.xml" search pattern.
		/// </summary>
		public static global::System.String stPROFILEEXT = ".xml";
		private static global::System.String LTI_PROFILES_FOLDER = global::System.IO.Path.Combine("etc", "profiles");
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
			this.arrProfiles.Clear();
			lTI_PROFILES_FOLDER = GetLTIProfilesFolder();
			// Both folders are loaded even if the first gives a warning, and profiles with the
			// same name from the two folders are both kept.
			val = this.LoadProfilesFromFolder(lTI_PROFILES_FOLDER);
			pfolder = GetUserProfilesFolder();
			val2 = this.LoadProfilesFromFolder(pfolder);
			this.SortProfileList();
			// A missing folder or an unreadable file in either folder turns the overall result
			// into LOAD_WARN.
			if ((val2 == StatusENUM.GX_OK) && (val == StatusENUM.GX_OK)) {
				return StatusENUM.GX_OK;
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
			// A null or empty name never matches.
			if ((this.arrProfiles == null) || (stName == null) || (stName.Length == 0)) {
				return false;
			}
			bool flag;
			flag = false;
			iLen = this.arrProfiles.Count;
			for (i = 0; i < iLen; i++) {
				p = (ProfileObject) this.arrProfiles[i];
				// Case-sensitive match on the display name; only the first match is copied into
				// pReturn.
				if ((p != null) && (global::System.String.Compare(stName, p.stDisplayName) == 0)) {
					flag = true;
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
			// A scratch object receives the copy and is disposed before returning, so only the
			// found flag remains.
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
			// ArrayList.Sort is not stable, so entries whose names differ only in case may end up
			// in either order.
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
			// The application folder is built from the result of Strings.JustPath on
			// GxUtils.GetGeoAppDir(), joined with etc/profiles.
			pfolder = Strings.AssembleFileName(Strings.JustPath(GxUtils.GetGeoAppDir()), LTI_PROFILES_FOLDER, null);
			if (!global::System.IO.Directory.Exists(pfolder)) {
				try {
					global::System.IO.Directory.CreateDirectory(pfolder);
				}
				catch (global::System.Exception ex) {
					// The path is still returned when the folder cannot be created;
					// LoadProfilesFromFolder then reports LOAD_WARN for it.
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
			// Per-user folder, created on first use in the same way as the application folder.
			pfolder = GxUtils.GetVersionedMyDocumentsDir(USER_PROFILES_FOLDER);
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
		/// LoadProfilesFromFolder [inst_method: public]
		/// </summary>
		public unsafe StatusENUM LoadProfilesFromFolder(global::System.String stFolder) {
			StatusENUM val;
			ProfileObject p;
			// A file that is no profile makes the load a warning; the others still load.
			val = StatusENUM.GX_OK;
			// A missing folder adds nothing to the list and yields a warning.
			if (!global::System.IO.Directory.Exists(stFolder)) {
				return StatusENUM.LOAD_WARN;
			}
			// With a three-letter extension, Directory.GetFiles also matches longer extensions
			// that start with it, so "a.xmlx" is tried as well.
			foreach (global::System.String stFile in global::System.IO.Directory.GetFiles(stFolder, "*" + stPROFILEEXT)) {
				p = this.LoadProfileFile(stFile);
				if (p == null) {
					val = StatusENUM.LOAD_WARN;
				}
				else {
					this.arrProfiles.Add(p);
				}
			}
			return val;
		}
		/// <summary>
		/// Reads one profile file as SaveProfileDlg writes it: a Profile element holding Name,
		/// Description, OutputFormat and one Setting (with its Name attribute) per value. The
		/// profile keeps the file's path as its name. Null when the file holds no profile.
		/// </summary>
		public unsafe ProfileObject LoadProfileFile(global::System.String stFile) {
			ProfileObject p;
			global::NativeEngine.ProfileState state;
			global::System.Xml.XmlTextReader reader;
			global::System.String stElement;
			global::System.String stValue;
			p = new ProfileObject();
			// Name is set to the file path before parsing, so every loaded profile carries its
			// source path.
			state = p.pProfile->getProfile();
			state.Name = stFile;
			reader = null;
			try {
				reader = new global::System.Xml.XmlTextReader(stFile);
				// MoveToContent skips the XML declaration and stops on the root, which must be
				// Profile.
				reader.MoveToContent();
				if (reader.Name != "Profile") {
					p.Dispose();
					return null;
				}
				while (reader.Read()) {
					// Empty elements carry no value and are skipped, so <Setting Name="x"/> stores
					// nothing; elements are matched by name at any depth.
					if ((reader.NodeType != global::System.Xml.XmlNodeType.Element) || reader.IsEmptyElement) {
						continue;
					}
					stElement = reader.Name;
					// The Name attribute is read while the reader is still on the element, before
					// ReadXmlTextValue is given the reader.
					global::System.String stSetting = reader.GetAttribute("Name");
					stValue = Module1.ReadXmlTextValue(ref reader);
					if (stElement == "Name") {
						p.stDisplayName = stValue;
					}
					else if (stElement == "Description") {
						state.Description = stValue;
					}
					else if (stElement == "OutputFormat") {
						// Parsed ignoring case; an unknown name throws ArgumentException, which
						// rejects the whole file below.
						state.OutputFormat = (global::TelveLix.EncodeProps.OutputFormatENUM)global::System.Enum.Parse(typeof(global::TelveLix.EncodeProps.OutputFormatENUM), stValue, true);
					}
					else if ((stElement == "Setting") && (stSetting != null)) {
						// A repeated setting name keeps its last value.
						state.Values[stSetting] = stValue;
					}
				}
			}
			catch (global::System.Exception ex) when ((ex is global::System.Xml.XmlException) || (ex is global::System.IO.IOException) ||
				(ex is global::System.ArgumentException) || (ex is global::System.UnauthorizedAccessException)) {
				// Only XML, IO, argument and access errors turn into null; other exceptions
				// propagate, and the finally block still closes the reader.
				Globals.ERROR_MESSAGE = ex.Message;
				p.Dispose();
				return null;
			}
			finally {
				if (reader != null) {
					reader.Close();
				}
			}
			// Without a Name element the file name is used, so profiles/web.xml is shown as "web".
			if (p.stDisplayName.Length == 0) {
				p.stDisplayName = global::System.IO.Path.GetFileNameWithoutExtension(stFile);
			}
			return p;
		}
		/// <summary>
		/// LoadLTIProfiles [meth: private]
		/// </summary>
		private unsafe StatusENUM LoadLTIProfiles() {
			global::System.String ltiFolder;
			// Loads the application folder without clearing or sorting the list.
			ltiFolder = GetLTIProfilesFolder();
			return this.LoadProfilesFromFolder(ltiFolder);
		}
		/// <summary>
		/// LoadUserProfiles [meth: private]
		/// </summary>
		private unsafe StatusENUM LoadUserProfiles() {
			global::System.String profileFolder;
			// Loads the user folder without clearing or sorting the list.
			profileFolder = GetUserProfilesFolder();
			return this.LoadProfilesFromFolder(profileFolder);
		}
		/// <summary>
		/// Reset [meth: private]
		/// </summary>
		private unsafe void Reset() {
			// Empties the list without reloading it.
			this.arrProfiles.Clear();
		}
	}
}
