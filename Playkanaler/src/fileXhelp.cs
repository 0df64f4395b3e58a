/*
 * Holds a row of browsing columns in Blocks: the first is a list of drive roots, and each later
 * one is a chosen directory. AddBlock drops every column to the right of the one a choice was made
 * in before adding the new directory. GetAll and All list a directory's subfolders and then its
 * files. GetAll swallows errors and returns what it had gathered, while All reads Path and lets
 * errors through. File, Folder and Blocks raise property-change notifications when set; Path does
 * not.
 */
using System;
using Microsoft.MediaCenter.UI;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Playkanaler
{
    public class fileXhelp : ModelItem
    {
        private string file = "";
        private string folder = "";

        public string File
        {
            get
            {
                return file;
            }
            set
            {
                file = value;
                FirePropertyChanged("File");
            }
        }

        public string Folder
        {
            get
            {
                return folder;
            }
            set
            {
                folder = value;
                FirePropertyChanged("Folder");
            }
        }


        /// <summary>
        /// Only fixed and network drives are included; each entry is the drive's root
        /// DirectoryInfo.
        /// </summary>
        public ArrayListDataSet GetDrives()
        {
            ArrayListDataSet roots = new ArrayListDataSet();
            DriveInfo[] drives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                if (drive.DriveType == DriveType.Fixed || drive.DriveType == DriveType.Network)
                    roots.Add(drive.RootDirectory);
            }

            return roots;
        }

        private void addpath(object obj)
        {
            
        }

        private string path = "";
        private ArrayListDataSet blocks = new ArrayListDataSet();



        /// <summary>
        /// The drive list is added as one nested item, making it block 0.
        /// </summary>
        public fileXhelp()
        {
            Blocks.Add(GetDrives());
        }

        public void msg()
        {
            string str = "";
            // The first block is the drive list, not a folder, so it is passed over.
            foreach (DirectoryInfo di in blocks.OfType<DirectoryInfo>())
            {
                    str += di.Name + "\n";
            }
            MessageBox.Show(str);
        }

        /// <summary>
        /// Removes blocks from the end down to index + 1 and then inserts di there, so the new
        /// block is last. With [drives, A, B, C], AddBlock(X, 1) gives [drives, A, X]. index must
        /// be below Blocks.Count, or the insert position is past the end.
        /// </summary>
        public void AddBlock(DirectoryInfo di, int index)
        {
            for (int i = blocks.Count - 1; i > index; i--)
            {
                Blocks.RemoveAt(i);
            }
            Blocks.Insert(index+1,di);
        }

        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        public DirectoryInfo DirInfo
        {
            get {
                return new DirectoryInfo(path);
            }
        }

        public ArrayListDataSet Blocks
        {
            get
            {
                return blocks;
            }
            set
            {
                blocks = value;
                FirePropertyChanged("Blocks");
            }
        }


        public ArrayListDataSet GetAll(DirectoryInfo dir)
        {
            ArrayListDataSet items = new ArrayListDataSet();
            // If reading fails, for example when access is denied, the items gathered so far are
            // returned, which may be none.
            try
            {
                DirectoryInfo[] dis = dir.GetDirectories();
                foreach (DirectoryInfo di in dis)
                {
                    items.Add(di);
                }

                FileInfo[] fis = dir.GetFiles();
                foreach (FileInfo fi in fis)
                {
                    items.Add(fi);
                }
            }
            catch (Exception)
            {
            }

            return items;

        }

        /// <summary>
        /// Builds a new list on each read from the directory in Path; unlike GetAll, errors from
        /// reading it are not caught.
        /// </summary>
        public ArrayListDataSet All
        {
            get
            {
                ArrayListDataSet items = new ArrayListDataSet();
                DirectoryInfo[] dis = DirInfo.GetDirectories();
                foreach (DirectoryInfo di in dis)
                {
                    items.Add(di);
                }

                FileInfo[] fis = DirInfo.GetFiles();
                foreach (FileInfo fi in fis)
                {
                    items.Add(fi);
                }

                return items;
            }
        }

    }
}
