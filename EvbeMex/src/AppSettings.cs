/*
 * Keeps the game's configuration and progress in one mutable object: paths built from the
 * constructor argument and the user's Personal folder, animation and view values, the offered
 * control modes, and 1-based unlocked and completed flags for seven levels and three bonus levels.
 * Most members are unchecked getters and setters over this shared state. SaveSettings writes
 * progress, mode flags, notes, data folder, angle step, control mode, scale, delay and duration as
 * XML in the data folder, and LoadSettings reads the same element names back, so the two must
 * change together. Frame rate, pause, phase, counter, timer and the stored form types are never
 * written and last only for one run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using RubixCube.Utils;

public sealed class AppSettings
{
    /// <summary>
    /// Root passed to the constructor. Only GetResourcePath builds on it, and it is not saved.
    /// </summary>
    private string basePath;
    private bool ready;
    private bool tutorialCompleted;
    /// <summary>
    /// The next-form and current-type values are only stored and handed back through their getters
    /// and setters. No other logic here reads them.
    /// </summary>
    private Type nextForm;
    private Type currentType;
    private int phase;
    private bool paused;
    private int counter;
    private string settingsFileName;
    /// <summary>
    /// Built in the constructor from the Personal folder. LoadSettings replaces it with the stored
    /// value, and the settings file, log and solver paths are all derived from whatever it holds
    /// when they are asked for.
    /// </summary>
    private string dataFolder;
    /// <summary>
    /// Computed once in the constructor from the first data folder. It keeps that value after
    /// LoadSettings replaces dataFolder.
    /// </summary>
    private string settingsPath;
    /// <summary>
    /// One flag per ControlMode value 0 to 4, indexed by the enum's integer value. GetActiveModes
    /// reads exactly indexes 0 to 4, so an array shorter than five passed to SetModeEnabled makes
    /// it throw IndexOutOfRangeException.
    /// </summary>
    private bool[] modeEnabled = new bool[] { true, true, true, true, true };
    private int frameRate = 5;
    private string title = ResourceStrings.GetString(-99019080);
    private float scale = 1.0f;
    private float duration = 6.0f;
    private float delay = 3.0f;
    /// <summary>
    /// Seven level flags and three bonus-level flags. They are addressed 1-based through the accessors.
    /// </summary>
    private bool[] levelsUnlocked = new bool[] { true, false, false, false, false, false, false };
    /// <summary>
    /// All completed flags start false. The bonus levels also start locked, while level 1 starts
    /// unlocked.
    /// </summary>
    private bool[] levelsCompleted = new bool[7];
    private bool[] bonusesUnlocked = new bool[3];
    private bool[] bonusesCompleted = new bool[3];
    /// <summary>
    /// Fixed default with no setter, and it is not saved.
    /// </summary>
    private int highlightMilliseconds = 150;
    private float angleStep = 0.03f;
    private ControlMode controlMode = ControlMode.AccordingToISTL;
    private bool animated = true;
    /// <summary>
    /// Created stopped. SetTimer replaces the instance rather than restarting it.
    /// </summary>
    private System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
    private string notes = string.Empty;
    private bool newGame;
    /// <summary>
    /// The three paths are joined by plain string concatenation, not Path.Combine, so any directory
    /// separator has to come from the resource strings themselves.
    /// </summary>
    public AppSettings(string s)
    {
        basePath = s;
        settingsFileName = ResourceStrings.GetString(-99019122);
        dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + ResourceStrings.GetString(-99019112);
        settingsPath = dataFolder + ResourceStrings.GetString(-99019093);
    }
    public string GetTitle()
    {
        return title;
    }
    public int GetPanelWidth()
    {
        return 40;
    }
    public int GetColumnCount()
    {
        return 4;
    }
    public void SetModeEnabled(bool[] s)
    {
        // Keeps the caller's array itself. Later changes to that array, including the ones
        // LoadSettings makes in place, are seen on both sides.
        modeEnabled = s;
    }
    public bool[] GetModeEnabled()
    {
        return modeEnabled;
    }
    /// <summary>
    /// Walks indexes 0 to 4 and casts each enabled index to ControlMode. Example: flags {true,
    /// false, true, true, false} give the modes with values 0, 2 and 3, in that order. If every
    /// flag is false, the list is empty.
    /// </summary>
    public List<ControlMode> GetActiveModes()
    {
        List<ControlMode> cm = new List<ControlMode>();
        for (int i = 0; i <= 4; i++)
        {
            if (modeEnabled[i])
            {
                cm.Add((ControlMode)i);
            }
        }
        return cm;
    }
    /// <summary>
    /// Uses the current dataFolder, so after LoadSettings it points into the stored folder rather
    /// than the one built in the constructor.
    /// </summary>
    public string GetSettingsFilePath()
    {
        return dataFolder + settingsFileName;
    }
    public string GetDataFolder()
    {
        return dataFolder;
    }
    public string GetLogFolder()
    {
        return dataFolder + ResourceStrings.GetString(-99020308);
    }
    public string GetResourcePath()
    {
        return basePath + ResourceStrings.GetString(-99020320);
    }
    public string GetSolverDataPath()
    {
        return dataFolder + ResourceStrings.GetString(-99020348);
    }
    public string GetSolverCachePath()
    {
        return dataFolder + ResourceStrings.GetString(-99020334);
    }
    public int GetFrameRate()
    {
        return frameRate;
    }
    public void SetFrameRate(int value)
    {
        frameRate = value;
    }
    public float GetScale()
    {
        return scale;
    }
    public void SetScale(float value)
    {
        scale = value;
    }
    public float GetDuration()
    {
        return duration;
    }
    public void SetDuration(float value)
    {
        duration = value;
    }
    public float GetDelay()
    {
        return delay;
    }
    public void SetDelay(float value)
    {
        delay = value;
    }
    public bool GetPaused()
    {
        return paused;
    }
    public void SetPaused(bool value)
    {
        paused = value;
    }
    public string GetHelpPage()
    {
        return ResourceStrings.GetString(-99020511);
    }
    public string GetWebsiteUrl()
    {
        return ResourceStrings.GetString(-99020514);
    }

    /// <summary>
    /// Opens every level and bonus level. The completed flags and the tutorial are left untouched.
    /// </summary>
    public void UnlockAllLevels()
    {
        levelsUnlocked = new bool[] { true, true, true, true, true, true, true };
        bonusesUnlocked = new bool[] { true, true, true };
    }
    /// <summary>
    /// Marks every level, bonus level and the tutorial completed. The unlocked flags are left untouched.
    /// </summary>
    public void CompleteAllLevels()
    {
        tutorialCompleted = true;
        levelsCompleted = new bool[] { true, true, true, true, true, true, true };
        bonusesCompleted = new bool[] { true, true, true };
    }
    /// <summary>
    /// Back to a first start: level 1 open, nothing completed, the tutorial not done.
    /// </summary>
    public void ResetProgress()
    {
        tutorialCompleted = false;
        levelsUnlocked = new bool[] { true, false, false, false, false, false, false };
        levelsCompleted = new bool[7];
        bonusesUnlocked = new bool[3];
        bonusesCompleted = new bool[3];
    }
    /// <summary>
    /// Set when a game is started; it is not saved, so it tells whether one was started in this run.
    /// </summary>
    public void SetNewGame(bool value)
    {
        newGame = value;
    }
    public bool HasPlayedBefore()
    {
        return newGame;
    }
    public bool IsTutorialCompleted()
    {
        return tutorialCompleted;
    }
    public void SetTutorialCompleted(bool value)
    {
        tutorialCompleted = value;
    }
    /// <summary>
    /// The number is 1-based: 1 to 3 for bonus levels and 1 to 7 for levels. A number of 0 or one
    /// past the end throws IndexOutOfRangeException.
    /// </summary>
    public void SetBonusUnlocked(int number, bool value)
    {
        bonusesUnlocked[number - 1] = value;
    }
    public void SetBonusCompleted(int number, bool value)
    {
        bonusesCompleted[number - 1] = value;
    }
    public void SetLevelUnlocked(int number, bool value)
    {
        levelsUnlocked[number - 1] = value;
    }
    public void SetLevelCompleted(int number, bool value)
    {
        levelsCompleted[number - 1] = value;
    }
    public bool IsBonusUnlocked(int number)
    {
        return bonusesUnlocked[number - 1];
    }
    public bool IsBonusCompleted(int number)
    {
        return bonusesCompleted[number - 1];
    }
    public bool IsLevelUnlocked(int number)
    {
        return levelsUnlocked[number - 1];
    }
    public bool IsLevelCompleted(int number)
    {
        return levelsCompleted[number - 1];
    }
    public int GetHighlightMilliseconds()
    {
        return highlightMilliseconds;
    }
    public void SetPhase(int value)
    {
        phase = value;
    }
    public int GetPhase()
    {
        return phase;
    }
    public string GetStatusText()
    {
        return ResourceStrings.GetString(-99020430);
    }
    public string GetBrokenStatusText()
    {
        return ResourceStrings.GetString(-99020479);
    }
    public string GetDefaultFileName()
    {
        return ResourceStrings.GetString(-99019093);
    }
    public string GetSettingsPath()
    {
        return settingsPath;
    }
    public Stopwatch GetTimer()
    {
        return timer;
    }
    public void SetTimer(Stopwatch value)
    {
        timer = value;
    }
    public int GetCounter()
    {
        return counter;
    }
    public void SetCounter(int value)
    {
        counter = value;
    }
    public void SetAnimated(bool value)
    {
        animated = value;
    }
    public bool GetAnimated()
    {
        return animated;
    }
    public void SetControlMode(ControlMode cm)
    {
        controlMode = cm;
    }
    public ControlMode GetControlMode()
    {
        return controlMode;
    }
    public void SetAngleStep(float value)
    {
        angleStep = value;
    }
    public float GetAngleStep()
    {
        return angleStep;
    }
    public Type GetCurrentType()
    {
        return currentType;
    }
    public void SetCurrentType(Type type)
    {
        currentType = type;
    }
    public Type GetNextForm()
    {
        return nextForm;
    }
    public void SetNextForm(Type value)
    {
        nextForm = value;
    }
    public bool GetReady()
    {
        return ready;
    }
    public void SetReady(bool value)
    {
        ready = value;
    }
    public string GetNotes()
    {
        return notes;
    }
    public void SetNotes(string value)
    {
        notes = value;
    }
    /// <summary>
    /// Checks the completed levels in order 1 to 7 and returns the label for the first one that is
    /// false. If the tutorial is not completed, that label wins before any level is checked.
    /// </summary>
    public string GetScoreText()
    {
        // Example: with the tutorial done and levels 1 to 3 completed, the fourth level's string
        // is returned. With every level completed, the final else string is returned. Bonus flags
        // play no part in the choice.
        if (!IsTutorialCompleted())
        {
            return ResourceStrings.GetString(-99019030);
        }
        else if (!IsLevelCompleted(1))
        {
            return ResourceStrings.GetString(-99019009);
        }
        else if (!IsLevelCompleted(2))
        {
            return ResourceStrings.GetString(-99019058);
        }
        else if (!IsLevelCompleted(3))
        {
            return ResourceStrings.GetString(-99019041);
        }
        else if (!IsLevelCompleted(4))
        {
            return ResourceStrings.GetString(-99019222);
        }
        else if (!IsLevelCompleted(5))
        {
            return ResourceStrings.GetString(-99019209);
        }
        else if (!IsLevelCompleted(6))
        {
            return ResourceStrings.GetString(-99019236);
        }
        else if (!IsLevelCompleted(7))
        {
            return ResourceStrings.GetString(-99019156);
        }
        else
        {
            return ResourceStrings.GetString(-99019139);
        }
    }
    /// <summary>
    /// Builds the whole document in memory and touches the file only at the end, so a failure while
    /// building leaves the existing file as it was. LoadSettings finds each element by name, so the
    /// order of the children does not matter to it.
    /// </summary>
    public void SaveSettings()
    {
        XmlDocument doc = new XmlDocument();

        XmlElement root = doc.CreateElement(ResourceStrings.GetString(-98996090));

        XmlElement unlockedLevels = doc.CreateElement(ResourceStrings.GetString(-99019190));
        XmlElement completedLevels = doc.CreateElement(ResourceStrings.GetString(-99019182));
        XmlElement unlockedBonuses = doc.CreateElement(ResourceStrings.GetString(-99018821));
        XmlElement completedBonuses = doc.CreateElement(ResourceStrings.GetString(-99018878));
        XmlElement modesAvailable = doc.CreateElement(ResourceStrings.GetString(-99018774));
        for (int i = 1; i <= 7; i++)
        {
            // Level children are named by one shared prefix plus the level number, for example the
            // prefix followed by "3" for level 3. Bonus children reuse the same prefix and are
            // told apart only by their parent element. Values come from bool.ToString, so they are
            // "True" or "False".
            unlockedLevels.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018760) + i, IsLevelUnlocked(i).ToString()));
            completedLevels.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018760) + i, IsLevelCompleted(i).ToString()));
        }
        for (int i = 1; i <= 3; i++)
        {
            unlockedBonuses.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018760) + i, IsBonusUnlocked(i).ToString()));
            completedBonuses.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018760) + i, IsBonusCompleted(i).ToString()));
        }
        root.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018767), tutorialCompleted.ToString()));
        root.AppendChild(unlockedLevels);
        root.AppendChild(completedLevels);
        root.AppendChild(unlockedBonuses);
        root.AppendChild(completedBonuses);
        // Mode elements are named after the ControlMode member for each index. Renaming an enum
        // member therefore changes the element name that LoadSettings looks for.
        for (int i = 0; i < modeEnabled.Length; i++)
        {
            modesAvailable.AppendChild(CreateNode(doc, ((ControlMode)i).ToString(), modeEnabled[i].ToString()));
        }
        root.AppendChild(modesAvailable);
        root.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018797), GetNotes()));
        // The data folder itself is saved, and LoadSettings adopts it, so the folder read back
        // decides where later saves and derived paths go.
        root.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018969), dataFolder));
        root.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018955), angleStep.ToString()));
        // Stored as the enum's integer value. LoadSettings restores it with a cast and no range
        // check.
        root.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99019005), ((int)controlMode).ToString()));
        root.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018991), GetScale().ToString()));
        root.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018894), GetDelay().ToString()));
        root.AppendChild(CreateNode(doc, ResourceStrings.GetString(-99018921), GetDuration().ToString()));

        doc.AppendChild(root);

        // Creates the folder on the first save, because doc.Save does not create missing
        // directories.
        if (!Directory.Exists(dataFolder))
        {
            Directory.CreateDirectory(dataFolder);
        }

        // Overwrites any existing settings file at this path.
        doc.Save(GetSettingsFilePath());
    }
    /// <summary>
    /// Reads the file that SaveSettings writes, and every element is required. A missing file
    /// throws on Load, and a missing element yields null and a NullReferenceException on first use.
    /// Values are assigned one by one, so a failure partway leaves the earlier ones already
    /// replaced.
    /// </summary>
    public void LoadSettings()
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, Load does not fetch external DTDs or entities that the file refers to.
        doc.XmlResolver = null;
        doc.Load(GetSettingsFilePath());

        // The root name must match the one SaveSettings used. If it does not, root is null and the
        // next line throws NullReferenceException.
        XmlNode root = doc.SelectSingleNode(ResourceStrings.GetString(-98996090));

        XmlNode unlockedLevels = root.SelectSingleNode(ResourceStrings.GetString(-99019190));
        XmlNode completedLevels = root.SelectSingleNode(ResourceStrings.GetString(-99019182));
        XmlNode unlockedBonuses = root.SelectSingleNode(ResourceStrings.GetString(-99018821));
        XmlNode completedBonuses = root.SelectSingleNode(ResourceStrings.GetString(-99018878));

        XmlNode tutorialNode = root.SelectSingleNode(ResourceStrings.GetString(-99018767));
        XmlNode folder = root.SelectSingleNode(ResourceStrings.GetString(-99018969));
        XmlNode notesNode = root.SelectSingleNode(ResourceStrings.GetString(-99018797));
        XmlNode angleStepNode = root.SelectSingleNode(ResourceStrings.GetString(-99018955));
        XmlNode modeNode = root.SelectSingleNode(ResourceStrings.GetString(-99019005));
        XmlNode scaleNode = root.SelectSingleNode(ResourceStrings.GetString(-99018991));
        XmlNode delayNode = root.SelectSingleNode(ResourceStrings.GetString(-99018894));
        XmlNode durationNode = root.SelectSingleNode(ResourceStrings.GetString(-99018921));
        XmlNode modes = root.SelectSingleNode(ResourceStrings.GetString(-99018774));
        // The setters index 1-based arrays, so the bounds 1 to 7 and 1 to 3 match the array sizes
        // set by the field initialisers, ResetProgress and UnlockAllLevels.
        for (int i = 1; i <= 7; i++)
        {
            SetLevelUnlocked(i, GetBoolean(unlockedLevels, ResourceStrings.GetString(-99018760) + i));
            SetLevelCompleted(i, GetBoolean(completedLevels, ResourceStrings.GetString(-99018760) + i));
        }
        for (int i = 1; i <= 3; i++)
        {
            SetBonusUnlocked(i, GetBoolean(unlockedBonuses, ResourceStrings.GetString(-99018760) + i));
            SetBonusCompleted(i, GetBoolean(completedBonuses, ResourceStrings.GetString(-99018760) + i));
        }
        // Convert.ToBoolean accepts "True" or "False" in any letter case, which matches
        // bool.ToString. Any other text throws FormatException.
        tutorialCompleted = Convert.ToBoolean(tutorialNode.InnerText);
        dataFolder = folder.InnerText;
        angleStep = (float)Convert.ToDouble(angleStepNode.InnerText);
        // The integer is cast without checking that it names a ControlMode member.
        controlMode = (ControlMode)(Convert.ToInt32(modeNode.InnerText));
        notes = notesNode.InnerText;
        scale = (float)Convert.ToDouble(scaleNode.InnerText);
        delay = (float)Convert.ToDouble(delayNode.InnerText);
        duration = (float)Convert.ToDouble(durationNode.InnerText);
        // Fills modeEnabled in place, so an array handed in through SetModeEnabled changes too.
        // That array's length sets how many mode elements are read.
        for (int i = 0; i < modeEnabled.Length; i++)
        {
            modeEnabled[i] = GetBoolean(modes, ((ControlMode)i).ToString());
        }
    }
    /// <summary>
    /// Wraps the value in a single text node, and XmlDocument escapes characters such as &lt; and
    /// &amp; when saving. An empty value gives an element with an empty text node.
    /// </summary>
    private XmlNode CreateNode(XmlDocument doc, string name, string value)
    {
        XmlElement element = doc.CreateElement(name);
        XmlText text = doc.CreateTextNode(value);
        element.AppendChild(text);
        return element;
    }
    private bool GetBoolean(XmlNode parentNode, string name)
    {
        string value = GetNodeValue(parentNode, name);
        return Convert.ToBoolean(value);
    }
    /// <summary>
    /// The name is used as an XPath relative to parentNode. If no child matches, SelectSingleNode
    /// returns null and reading InnerText throws NullReferenceException.
    /// </summary>
    private string GetNodeValue(XmlNode parentNode, string name)
    {
        XmlNode node = parentNode.SelectSingleNode(name);
        return node.InnerText;
    }
}
