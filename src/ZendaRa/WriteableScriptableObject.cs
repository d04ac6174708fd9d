using System;
using System.IO;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// A data asset whose player-written values live in the save database
    /// (Application.persistentDataPath/game.db). Every such asset shares one connection per file.
    /// </summary>
    [Serializable]
    public class WriteableScriptableObject : ScriptableObject
    {
        private const string DATABASE_FILE = "game.db";

        private static DbAccess sharedDatabase;

        public DbAccess DatabaseAccess { get; private set; }

        /// <summary>Opens the save database; subclasses read their saved values after this.</summary>
        public virtual void Init()
        {
            string path = Path.Combine(Application.persistentDataPath, DATABASE_FILE);
            if (sharedDatabase == null || sharedDatabase.Path != path)
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                sharedDatabase = new DbAccess(path);
            }
            DatabaseAccess = sharedDatabase;
        }

        /// <summary>Wipes the save: every database table and every PlayerPrefs key.</summary>
        public void ClearData()
        {
            DatabaseAccess.Clear();
            PlayerPrefs.DeleteAll();
        }
    }
}
