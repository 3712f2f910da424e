/*
 * Keeps two fixed-size most-recently-used lists, one of projects and one of files, and shows each
 * as items under a menu item handed to Initialize. Initialize has to run before anything rebuilds
 * a menu, because the constructor leaves menuProjects and menuFiles null. After
 * InitializeFromPrefs the arrays are the same ones held by Globals.PREFS, so every change here is
 * a change to the preferences. Clicking an entry opens the project or adds the file to the job
 * list, and an entry whose file is gone is dropped from its list.
 */
using System;
using System.Windows.Forms;


namespace Kepler
{
  /// <summary>
  /// Summary description for MRUMenu.
  /// </summary>
  public class MRUMenu
  {
    //*************************************************************************
    public MRUMenu()
    {
      int t;

      // Every slot starts as an empty string, which the menu builders treat as unused.
      stRecentProjects = new String[iNUMMRUFILES];
      stRecentFiles = new String[iNUMMRUFILES];

      for (t = 0; t < iNUMMRUFILES; t++)
      {
        stRecentProjects[t] = "";
        stRecentFiles[t] = "";
      }

      menuProjects = null;
      menuFiles = null;
    }

    //*************************************************************************
    public void Initialize(ref System.Windows.Forms.MenuItem projects, ref System.Windows.Forms.MenuItem files)
    {
      menuProjects = projects;
      menuFiles = files;

      // One handler per list is shared by all of its items; the handler finds the slot from the
      // clicked item's Index.
      ehProjects = new System.EventHandler(this.MenuRecentProjects_Click);
      ehFiles = new System.EventHandler(this.MenuRecentFiles_Click);

      InitializeFromPrefs();
    }

    //*************************************************************************
    //*************************************************************************
    public void AddRecentProject(string stProject)
    {
      // Empty names are ignored.
      if (stProject.Length > 0)
      {
        int t;

        int iMAXINDEX = iNUMMRUFILES - 1;

        // look for string
        for (t = 0; t < iNUMMRUFILES; t++)
        {
          // The comparison ignores case, so a path differing only by letter case replaces the
          // existing entry.
          if ((String.Compare(stRecentProjects[t], stProject, true)) == 0)
          {
            break;
          }
        }

        // didn't find the string so we'll shift all (only iMAXINDEX items)
        if (t == iNUMMRUFILES)
        {
          // Entries from slot 0 up to the match (or up to the last slot when there is no match)
          // move down one, and the new name takes slot 0. For example, adding C to [A, B, C, ...]
          // gives [C, A, B, ...], while adding a new X drops the entry in the last slot.
          t = iMAXINDEX;
        }

        for (; t > 0; t--)
        {
          stRecentProjects[t] = stRecentProjects[t-1];
        }

        stRecentProjects[0] = stProject;

        ResetProjectsMenu();
      }
    }

    //*************************************************************************
    public void RemoveRecentProject(int index)
    {
      int t;
      // Later entries move up one slot and the last slot is emptied; removing index 3 moves slots
      // 4 to 9 into 3 to 8.
      if( (index >= 0) && (index <= iNUMMRUFILES) )
      {
        for (t = index; t < 9; t++)
        {
          stRecentProjects[t] = stRecentProjects[t+1];
        }
        stRecentProjects[9] = "";
        ResetProjectsMenu();
      }
    }

    //*************************************************************************
    //*************************************************************************
    public void AddRecentFile(String stFile, bool bReset)
    {
      if (stFile.Length > 0)
      {
        int t;

        int iMAXINDEX = iNUMMRUFILES - 1;

        // look for string
        for (t = 0; t < iNUMMRUFILES; t++)
        {
          if ((String.Compare(stRecentFiles[t], stFile, true)) == 0)
          {
            break;
          }
        }

        // didn't find the string so we'll shift all (only iMAXINDEX items)
        if (t == iNUMMRUFILES)
        {
          t = iMAXINDEX;
        }

        for (; t > 0; t--)
        {
          stRecentFiles[t] = stRecentFiles[t-1];
        }

        stRecentFiles[0] = stFile;

        // With bReset false only the array changes, and the menu keeps its old items until
        // ResetFilesMenu runs.
        if (bReset == true)
        {
          ResetFilesMenu();
        }
      }
    }

    //*************************************************************************
    public void RemoveRecentFile(int index)
    {
      int t;
      if( (index >= 0) && (index <= iNUMMRUFILES) )
      {
        for (t = index; t < 9; t++)
        {
          stRecentFiles[t] = stRecentFiles[t+1];
        }
        stRecentFiles[9] = "";
        ResetFilesMenu();
      }
    }

    //*************************************************************************
    public void ResetProjectsMenu()
    {
      // The menu is cleared and rebuilt from the array, which keeps item order in step with slot
      // order.
      menuProjects.MenuItems.Clear();
      InitializeProjectsMenu();
    }

    //*************************************************************************
    public void ResetFilesMenu()
    {
      menuFiles.MenuItems.Clear();
      InitializeFilesMenu();
    }

    //*************************************************************************
    private void InitializeFromPrefs()
    {
      // The saved entries fill the first slots; from here on the preferences hold these lists, so
      // saving the preferences (at exit) saves the entries as they are then.
      Array.Copy(Globals.PREFS.stRecentProjects, stRecentProjects, Math.Min(iNUMMRUFILES, Globals.PREFS.stRecentProjects.Length));
      // Saved lists longer than iNUMMRUFILES are cut off; shorter ones leave the remaining slots
      // as empty strings.
      Array.Copy(Globals.PREFS.stRecentFiles, stRecentFiles, Math.Min(iNUMMRUFILES, Globals.PREFS.stRecentFiles.Length));
      Globals.PREFS.stRecentProjects = stRecentProjects;
      Globals.PREFS.stRecentFiles = stRecentFiles;

      InitializeProjectsMenu();
      InitializeFilesMenu();
    }

    //*************************************************************************
    private void InitializeProjectsMenu()
    {
      int t;
      for (t = 0; t < iNUMMRUFILES; t++)
      {
        // Empty slots get no item, so an item's Index counts only the non-empty slots before it.
        if (stRecentProjects[t].Length > 0)
        {
          System.Windows.Forms.MenuItem item = 
            new System.Windows.Forms.MenuItem(stRecentProjects[t],
            this.ehProjects);
          menuProjects.MenuItems.Add(item);
        }
      }
    }

    //*************************************************************************
    private void InitializeFilesMenu()
    {
      int t;
      for (t = 0; t < iNUMMRUFILES; t++)
      {
        if (stRecentFiles[t].Length > 0)
        {
          System.Windows.Forms.MenuItem item = 
            new System.Windows.Forms.MenuItem(stRecentFiles[t],
            this.ehFiles);
          menuFiles.MenuItems.Add(item);
        }
      }
    }

    //*************************************************************************
    private void MenuRecentProjects_Click(object sender, System.EventArgs e)
    {
      // Opening a project first asks about running jobs, and a false answer aborts the click.
      bool b = Globals.GetForm1().GetMainViewModel().PromptCancelRunningJobs(Strings.GetString("OPEN_PROJECT_WHILE_ENCODING"));
      if (b == false)
      {
        return;
      }

      // The sender's type name is compared without regard to case before it is cast.
      if (String.Compare(sender.GetType().ToString(), "System.Windows.Forms.MenuItem", true) == 0)
      {
        // The item's position in the menu is used directly as the array slot.
        int i = ((System.Windows.Forms.MenuItem)sender).Index;
        if (i < iNUMMRUFILES)
        {
          if (System.IO.File.Exists(stRecentProjects[i]))
          {
            Globals.LoadProject(stRecentProjects[i]);
          }
          else
          {
            // A missing project is taken out of the list and the menu is rebuilt before the error
            // is shown.
            RemoveRecentProject(i);
            ResetProjectsMenu();
            Globals.ShowErrorMessage(Strings.GetString("ERROR_PROJECT_DOESNT_EXIST"));
          }
        }
      }
    }

    //*************************************************************************
    private void MenuRecentFiles_Click(object sender, System.EventArgs e)
    {
      if (String.Compare(sender.GetType().ToString(), "System.Windows.Forms.MenuItem", true) == 0)
      {
        int i = ((System.Windows.Forms.MenuItem)sender).Index;
        if (i < iNUMMRUFILES)
        {
          if (System.IO.File.Exists(stRecentFiles[i]))
          {
            // The file is only handed to the current job list; its position in this list does not
            // change here.
            Globals.GetForm1().AddFileToCurrentJobList(stRecentFiles[i]);
          }
          else
          {
            RemoveRecentFile(i);
            ResetFilesMenu();
            Globals.ShowErrorMessage(Strings.GetString("ERROR_FILE_DOESNT_EXIST"));
          }
        }
      }
    }

    /// <summary>
    /// Shared by all instances; the arrays get this size when an instance is constructed.
    /// </summary>
    public static int iNUMMRUFILES = 10;

    /// <summary>
    /// After Initialize these are the same arrays that Globals.PREFS holds.
    /// </summary>
    public String[] stRecentProjects;
    public String[] stRecentFiles;

    private System.Windows.Forms.MenuItem menuProjects;
    private System.Windows.Forms.MenuItem menuFiles;
    private System.EventHandler ehProjects;
    private System.EventHandler ehFiles;
  }
}
