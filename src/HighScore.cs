/*
 * Keeps a ranked score table in an XML file in the game's data folder and draws it with the
 * immediate-mode GUI. Start creates the file with default rows if it is missing, then loads it.
 * GetHighScores rereads the file into two parallel string lists. SetHighScore inserts a new entry,
 * rewrites the file and reloads it. OnGUI is driven by two flags set from outside: while
 * enteringHighScore is on, it shows a name box and a button, and pressing the button saves
 * currentScore and switches to showing the table.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Xml;

public class HighScore : MonoBehaviour
{
    /// <summary>
    /// Number of rows read and written each time; the default table in Start has ten rows.
    /// </summary>
    public int amountOfHighscores;
    public string DocumentLocation;
    public string DocumentName;
    /// <summary>
    /// Scores stay strings, as in the file, and match Names index for index.
    /// </summary>
    public List<string> HighScores;
    public List<string> Names;
    public int currentScore;
    public bool displayingHighScores;
    public bool enteringHighScore;
    public string currentName;
    // Use this for initialization
    void Start()
    {
        currentName = "Enter Your Name";
        displayingHighScores = false;
        enteringHighScore = false;

        DocumentName = "HighScores.xml";
        DocumentLocation = Application.dataPath;

        //check if document already exists
        string[] xmlFiles;
        // The check below is a substring test on each full path, so any .xml file whose path
        // contains the document name counts as present.
        xmlFiles = Directory.GetFiles(DocumentLocation, "*.xml");
        bool hasXML = false;

        //Check if there are any xml files
        if (xmlFiles.Length > 0)
        {
            foreach (string xmlFile in xmlFiles)
            {
                if (xmlFile.Contains(DocumentName))
                {
                    hasXML = true;
                }
            }
        }

        //if the document does not exist, create it with default values
        if (!hasXML)
        {
            string[] DefaultName = { "RalbelixIsTheBest", "RalbelixIsTheBest", "RalbelixIsTheBest", "RalbelixIsTheBest", "RalbelixIsTheBest", "RalbelixIsTheBest", "RalbelixIsTheBest", "RalbelixIsTheBest", "RalbelixIsTheBest", "RalbelixIsTheBest" };
            string[] DefaultScore = { "100000", "90", "70", "60", "50", "40", "30", "20", "15", "10" };
            // Each row is a HighScore element holding Name then Score, the exact order
            // GetHighScores reads back.
            using (XmlWriter writer = XmlWriter.Create(Path.Combine(DocumentLocation, DocumentName)))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("AllHighScores");
                for (int y = 0; y < amountOfHighscores; y++)
                {
                    writer.WriteStartElement("HighScore");
                    writer.WriteElementString("Name", DefaultName[y]);
                    writer.WriteElementString("Score", DefaultScore[y]);
                    writer.WriteEndElement();

                    Names.Add(DefaultName[y]);
                    HighScores.Add(DefaultScore[y]);
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }
        // Reload from disk, which replaces the lists filled above.
        GetHighScores();
    }

    public void GetHighScores()
    {
        Names = new List<string>();
        HighScores = new List<string>();

        // Throws if the file is missing, so Start must create it first.
        using (XmlReader reader = XmlReader.Create(Path.Combine(DocumentLocation, DocumentName)))
        {
            for (int y = 0; y < amountOfHighscores; y++)
            {
                // Skips to the next Name element; reading its content leaves the reader on the
                // Score element that follows, so the second read takes the score.
                reader.ReadToFollowing("Name");
                Names.Add(reader.ReadElementContentAsString());
                HighScores.Add(reader.ReadElementContentAsString());

            }
        }

    }

    public void SetHighScore(int incomingScore, string incomingName)
    {
        GetHighScores();

        // With the default table, a score of 80 first beats 70 at index 2, so the list becomes
        // 100000, 90, 80, 70 and so on, and 10 is not written back.
        for (int i = 0; i < amountOfHighscores; i++)
        {
            // Entries are taken as highest first; the new one goes in before the first one strictly
            // lower, the rest shift down, the last drops off on writing, and the search stops.
            // int.Parse throws on a score that is not a number.
            if (int.Parse(HighScores[i]) < incomingScore)
            {
                HighScores.Insert(i, incomingScore.ToString());
                Names.Insert(i, incomingName);
                break;
            }
        }

        // The file is overwritten whole; if no entry is beaten, the same rows are written back
        // unchanged.
        using (XmlWriter writer = XmlWriter.Create(Path.Combine(DocumentLocation, DocumentName)))
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("AllHighScores");
            for (int y = 0; y < amountOfHighscores; y++)
            {
                writer.WriteStartElement("HighScore");
                writer.WriteElementString("Name", Names[y]);
                writer.WriteElementString("Score", HighScores[y]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        GetHighScores();
    }

    /// <summary>
    /// Runs on every GUI event, which can be several times a frame.
    /// </summary>
    void OnGUI()
    {
        GUIStyle guis = new GUIStyle();
        guis.normal.textColor = Color.black;



        if (displayingHighScores)
        {
            // While the table is shown, the file is reread on each of those calls.
            GetHighScores();
            for (int i = 0; i < HighScores.Count; i++)
            {
                // Rows start one line below y 200, 20 pixels apart, with the score before the
                // name.
                GUI.Label(new Rect(200, 200 + 20 * (i + 1), 400, 20), HighScores[i] + " ||| " + Names[i], guis);
            }
        }
        if (enteringHighScore && !displayingHighScores)
        {
            // The name is capped at 20 characters; the button sits directly below it at y 220.
            currentName = GUI.TextField(new Rect(200, 200, 200, 20), currentName, 20, guis);
            if (GUI.Button(new Rect(200, 220, 200, 30), "Enter Highscore"))
            {
                SetHighScore(currentScore, currentName);
                enteringHighScore = false;
                displayingHighScores = true;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
