/*
 * Walks a directory tree, collects image and video files by extension, then copies them into a
 * dated output folder sorted by media type and by a year and month taken from the file name. The
 * constructor seeds a stack with the input root, and StartExplore drains that stack through
 * Explore, which fills FileList. CopyFiles reads FileList, so exploring must come first.
 * GetCorrectDir builds each file's relative destination, and repeated file names are sent to a
 * separate Copy branch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

class FileHandler
{

    /// <summary>
    /// Full paths of matching media files, in discovery order; nothing here clears it, so it grows
    /// with each StartExplore call.
    /// </summary>
    List<string> FileList;
    /// <summary>
    /// Directories still to scan; its name hides System.IO.Directory, so static calls spell out the
    /// full namespace.
    /// </summary>
    System.Collections.Generic.Stack<string> Directory;

    string In;
    string Out;
    public FileHandler(string InPutDir, string OutputDir)
    {
        
        FileList = new List<string>();
        Directory = new Stack<string>();
        In = InPutDir;
        Directory.Push(In);
        Out = OutputDir;
      
    }

    public void StartExplore()
    {
        /* Explores the Current directory and its sub */

        while (Directory.Count > 0)
        {
            Explore();
        }
        // Puts the root back on the stack so a later call starts again from the input directory.
        Directory.Push(In);
    }
    private void Explore()
    {
        /* Explores the Current directory on top of the directory stack */


        string extension = null;

        // Peek rather than Pop: the directory stays on the stack while its files are read, and is
        // popped below.
        System.Collections.Generic.IEnumerable<string> tempIEnu = System.IO.Directory.EnumerateFiles(Directory.Peek());
        string file = null;
        using (System.Collections.Generic.IEnumerator<string> tempIEnurator = tempIEnu.GetEnumerator())
        {
            while (tempIEnurator.MoveNext())
            {
                file = tempIEnurator.Current;
                string[] nameParts = file.Split(new char[] { '.' });
                // The text after the last dot; the comparison is exact, so "JPG" or a name with no
                // dot does not match.
                extension = nameParts[nameParts.Length - 1];
                if (extension.Equals("jpg") || extension.Equals("png") || extension.Equals("mp4") || extension.Equals("mov") || extension.Equals("avi") || extension.Equals("wmv"))
                {
                    FileList.Add(file);
                }
            }
        }

        string dr = Directory.Pop();
        System.Collections.Generic.IEnumerable<string> Dirs = System.IO.Directory.EnumerateDirectories(dr);

        string Dir;
        using (System.Collections.Generic.IEnumerator<string> IEnu = Dirs.GetEnumerator())
        {
            while (IEnu.MoveNext())
            {
                Dir = IEnu.Current;
                // Subdirectories are pushed, so the last one enumerated is scanned next, giving a
                // depth-first walk.
                Directory.Push(Dir);
            }
        }
    }
    public void CrateTxt()
    {
        string aux = null;
        System.Collections.Generic.List<string>.Enumerator tempE = FileList.GetEnumerator();
        while (tempE.MoveNext())
        {
            aux = tempE.Current;
            Console.WriteLine(aux);
        }

    }
    public void CopyFiles(bool Erase, BackgroundWorker bw)
    {
        DateTime dt = DateTime.Now;
        // Destination root is Out plus the current day formatted as day-month-year.
        string outpaths = Out + "\\" + dt.ToString("dd-MM-yyyy") + "\\";
        string outpath = null;
        string[] frags = null;
        string aux = null;
        List<string> called = new List<string>();
        int number_files = FileList.Count;
        for (int counter = 0; counter < FileList.Count && !bw.CancellationPending; ++counter)
        {
            frags = FileList[counter].Split(Path.DirectorySeparatorChar);
            aux = frags[frags.Length - 1];
            outpath = GetCorrectDir(FileList[counter]);
            CreateDirectory(outpaths + outpath);

            // Duplicates are detected by bare file name only, across every folder copied so far in
            // this run.
            if (called.IndexOf(aux) == -1)
            {
                System.IO.File.Copy(FileList[counter], outpaths + outpath + aux, true);
            }
            else
            {
                outpath = @"Copy\";
                outpath += GetCorrectDir(FileList[counter]);
                CreateDirectory(outpaths + outpath);
                // The counter prefix keeps each duplicate distinct, for example the fifth file
                // named a.jpg becomes Copy4a.jpg under Copy.
                System.IO.File.Copy(FileList[counter], outpaths + outpath +"Copy"+counter.ToString()+ aux, true);
            }

            if (Erase)
            {
                // Runs after the copy, so a source is removed only once File.Copy has returned.
                System.IO.File.Delete(FileList[counter]);
            }

            called.Add(aux);
            // Percentage of files done, for example counter 0 of 3 gives 33; with zero files the
            // loop never runs, so there is no division by zero.
            bw.ReportProgress((int)((((float)counter +1 )/number_files)*100), "coping '"+ FileList[counter] + "'");
        }
    }

    private void CreateDirectory(string dirName)
    {
        if (!System.IO.Directory.Exists(dirName))
        {
            System.IO.Directory.CreateDirectory(dirName);
        }
    }

    private string GetCorrectDir(string filedir)
    {
        string[] frags = null;
        string fileName;
        string[] nameParts = null;
        string[] pathnames = null;
        string extension = null;
        string[] folders = null;

        frags = filedir.Split(Path.DirectorySeparatorChar);
        fileName = frags[frags.Length - 1];

        nameParts = fileName.Split('.');
        extension = nameParts[nameParts.Length - 1];

        string outputpat = "";
        if (extension.Equals("jpg") || extension.Equals("png"))
        {
            outputpat += "Images\\";
        }
        else if (extension.Equals("mp4") || extension.Equals("mov") || extension.Equals("avi") || extension.Equals("wmv"))
        {
            outputpat += "Video\\";
        }
        else
        {
            // Reached only for extensions that Explore does not collect.
            outputpat += "others\\";
        }
        folders = filedir.Split(Path.DirectorySeparatorChar);
      
        // Only a path segment named exactly WhatsApp counts.
        if(Array.IndexOf(folders,"WhatsApp") != -1 )
        {
            outputpat += "WhatsApp\\";
        }
        pathnames = fileName.Split('-');
        // A name with exactly three dash-separated parts and an eight-character middle, such as
        // IMG-20190315-WA0001.jpg, gets the folders 2019\03\; any other name goes to others\.
        if (pathnames.Length == 3 && pathnames[1].Length == 8)
        {

            outputpat += pathnames[1].Substring(0, 4) + "\\";

            outputpat += pathnames[1].Substring(4, 2) + "\\";
        }
        else
        {
            outputpat += "others" + "\\";
        }

        return outputpat;
    }
}
