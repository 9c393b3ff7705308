using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Threading;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// The island serializer will save each plant and seed as individual objects,
/// all under the top-level island object.
/// </summary>
[XmlRoot("Island")]
public class IslandSerializer
{
    /// <summary>
    /// Load rejects any file in which this element is missing.
    /// </summary>
    [XmlElement("Version")]
    public string VersionNumber;

    [XmlElement("Save Info")]
    public SaveInfoStruct saveInfo;

    /// <summary>
    /// The player's position and rotation.
    /// </summary>
    [XmlElement("Player")]
    public PlayerXmlStruct player;

    /// <summary>
    /// Array of serializers that represent each new plant generation.
    /// </summary>
    [XmlArray("Names"), XmlArrayItem("Name")]
    public SpeciesXmlStruct[] species;

    /// <summary>
    /// Array of seed storages. In order to save the seeds, we actually save each
    /// gene that the seeds are composed of.
    /// </summary>
    [XmlArray("Seeds"), XmlArrayItem("Seed")]
    public SeedXmlStruct[] seeds;

    
    [XmlArray("PlantInfos"), XmlArrayItem("Info")]
    public PlantInfoStruct[] infos;

    /// <summary>
    /// A list of integers that represent the ID of the plants held in each slot.
    /// </summary>
    [XmlArray("HeldPlants"), XmlArrayItem("ID")]
    public int[] HeldFlowers;

    /// <summary>
    /// Information about the held plant.
    /// </summary>
    [XmlElement("Held Plant")]
    public HoldingStruct heldPlant;

    /// <summary>
    /// The name of the save on the disk. Files will have suffixes to help
    /// distinguish them from one another.
    /// </summary>
    const string SAVE_NAME = "IslandSave";
    /// <summary>
    /// Before each write, older files are pruned down to FILES_TO_KEEP − 1, so at most this many
    /// remain afterwards.
    /// </summary>
    const int FILES_TO_KEEP = 3;

    /// <summary>
    /// The worker thread serializes this instance, so its fields should stay unchanged until the
    /// thread finishes.
    /// </summary>
    public void Save(string path, out Thread thread)
    {
        /// We want to kick off the thread *inside* of the save method so
        /// subsequent calls to serialize do not overlap.
        ThreadStart threadStart = delegate ()
        {
            SaveThread(path);
        };

        // The version is set before the thread starts so it is written to the file.
        VersionNumber = "1.0.3";

        thread = new Thread(threadStart);
        thread.Start();
    }

    void SaveThread(string path)
    {
        try
        {
            // The lock only orders threads that are saving this same instance.
            lock (this)
            {
                DirectoryInfo info = new DirectoryInfo(path);
                List<FileInfo> currentFiles = new List<FileInfo>(info.GetFiles());

                /// Take all of the names that are valid.
                currentFiles = currentFiles.Filter((FileInfo f) =>
                    f.Name.Contains(SAVE_NAME) && !f.Name.Contains("meta"));

                /// Leave room for the new save among the files we keep.
                while (currentFiles.Count > FILES_TO_KEEP - 1)
                {
                    /// Initialize to the first file so we always have a non-null value.
                    FileInfo smallest = currentFiles[0];
                    // A value of -1 means no file with a number in its name has been found yet.
                    long smallestNumber = -1;

                    foreach (FileInfo fileInfo in currentFiles)
                    {
                        /// Find the ticks in the name.
                        Match match = Regex.Match(fileInfo.Name, @"\d+");
                        // The first digit run in the name is used, so IslandSave_500.xml gives
                        // 500.
                        long matchNumber = 0;

                        /// Ignore files that don't contain any ticks
                        if (!match.Success || !long.TryParse(match.Value, out matchNumber))
                        {
                            continue;
                        }

                        if (smallestNumber < 0 || matchNumber < smallestNumber)
                        {
                            smallestNumber = matchNumber;
                            smallest = fileInfo;
                        }
                    }

                    // Pruning stops when no file carries a positive number, so unnumbered files
                    // are never deleted and the loop cannot spin.
                    if (smallestNumber > 0)
                    {
                        // The file is dropped from the list so the count falls toward the limit.
                        currentFiles.Remove(smallest);
                        smallest.Delete();
                    }
                    else
                    {
                        break;
                    }
                }

                /// The name of the file will always contain the total seconds
                /// of the current time, so newer saves have larger numbers and
                /// we can compare between generations.
                long totalSeconds = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;

                // The name holds UTC seconds. Two saves within the same second share a name, and
                // FileMode.Create overwrites the first.
                string name = SAVE_NAME + "_" + totalSeconds + ".xml";
                string saveTo = Path.Combine(path, name);

                /// Serialize to a file after converting to XML.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(IslandSerializer));
                using (FileStream saveStream = new FileStream(saveTo, FileMode.Create))
                using (StreamWriter writer = new StreamWriter(saveStream, Encoding.UTF8))
                {
                    xmlSerializer.Serialize(writer, this);
                }

                bool fileOpen = true;
                // loop until the file is closed
                FileInfo savedFileInfo = new FileInfo(saveTo);
                // Retries until the file can be opened exclusively, meaning no other handle still
                // holds it. An IOException just retries.
                while (fileOpen)
                {
                    FileStream stream = null;
                    try
                    {
                        // open the file with some odd flags that don't do anything 
                        // (except open with read/write access)
                        stream = savedFileInfo.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                        break;
                    }
                    catch (IOException)
                    {
                        fileOpen = true;
                        continue;
                    }
                    finally
                    {
                        if (stream != null)
                        {
                            stream.Close();
                        }
                    }
                }
            }
        }
        catch (Exception e1)
        {
            // Errors are only logged. The thread then ends normally, so callers see only that
            // IsAlive has become false.
            string exception = "----Outer Exception Data----\n";

            exception += "Message: " + e1.Message + "\n";
            exception += "Exception Type: " + e1.GetType().FullName + "\n";
            exception += "Source: " + e1.Source + "\n";
            exception += "StackTrace: " + e1.StackTrace + "\n";
            exception += "TargetSite: " + e1.TargetSite + "\n";

            // Only one level of inner exception is reported.
            if (e1.InnerException != null)
            {
                Exception e2 = e1.InnerException;

                exception += "----Inner Exception Data----\n";

                exception += "Message: " + e2.Message + "\n";
                exception += "Exception Type: " + e2.GetType().FullName + "\n";
                exception += "Source: " + e2.Source + "\n";
                exception += "StackTrace: " + e2.StackTrace + "\n";
                exception += "TargetSite: " + e2.TargetSite + "\n";
            }

            Debug.LogError(exception);
        }
    }

    /// <summary>
    /// Loads the island serializer.
    /// </summary>
    /// <param name="path"> The path to the saves on the disk. </param>
    /// <param name="island"> The island we are attempting to load. We know in
    /// advance that the island may be null -- the file may not exist. The file
    /// may also be corrupted, but for now we will only give loading privileges
    /// to files that can be read.</param>
    /// <returns> Returns true if the file we are editing exists and is valid. </returns>
    public static bool Load(string path, out IslandSerializer island)
    {
        /// We need to try the last file that we've changed first. If that file
        /// is actually corrupted, then we can try to read the next-most file to
        /// be changed.
        DirectoryInfo info = new DirectoryInfo(path);
        List<FileInfo> currentFiles = new List<FileInfo>(info.GetFiles());

        /// Take all of the names that are valid.
        currentFiles = currentFiles.Filter((FileInfo f) =>
            f.Name.Contains(SAVE_NAME) && !f.Name.Contains("meta"));

        // Each pass tries the highest-numbered remaining file. A failure removes it and moves on
        // to the next newest.
        while(currentFiles.Count > 0)
        {
            /// Initialize to the first file so we always have a non-null value.
            FileInfo latest = currentFiles[0];
            // Starting at 0 means that, if no name carries a positive number, the first file in
            // the list is tried.
            long latestNumber = 0;

            foreach(FileInfo fileInfo in currentFiles)
            {
                /// Find the ticks in the name.
                Match match = Regex.Match(fileInfo.Name, @"\d+");
                long matchNumber = 0;

                /// Ignore files that don't contain any ticks
                if(!match.Success || !long.TryParse(match.Value, out matchNumber))
                {
                    continue;
                }

                if (matchNumber > latestNumber)
                {
                    latestNumber = matchNumber;
                    latest = fileInfo;
                }
            }

            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(IslandSerializer));
                using (FileStream fileStream = latest.Open(FileMode.Open))
                {
                    island = xmlSerializer.Deserialize(fileStream) as IslandSerializer;

                    // A file without a version ends the whole load with false, and older files are
                    // not tried.
                    if (island.VersionNumber == null)
                    {
						Debug.Log("version number isn't in save file");
                        return false;
                    }

                    for(int i = 0; i < island.seeds.Length; i++)
                    {
                        for(int j=0; j < island.seeds[i].genes.Length; j++)
                        {
                            if(!Gene.VerifyIntegrity(island.seeds[i].genes[j]))
                            {
                                // A failed gene check leaves island null, so this file is not
                                // returned and the loop moves on.
                                island = null;
                                currentFiles.Remove(latest);
                                break;
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
				// Any read or parse error skips to the next older file.
				Debug.Log("Cannot read save file. Trying next.");
				island = null;
                currentFiles.Remove(latest);
            }

            if(island != null)
            {
                return true;
            }
        }

        // Every candidate failed, or no file matched the name filter.
        island = null;
        return false;
    }
}
