/*
 * Serializable record of one player's progress and settings, with isToyOpened checking an id
 * against the opened-toy list.
 */
using ZenriZo.GameLogic;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine;

namespace ConsoleApplication1
{
    [Serializable]
    public class GameState
    {
        List<int> OpenedToys = new List<int>();
        public int TotalPoints = 0;
        public int Coins = 0;
        public bool PushNotificationsEnabled = true;
        public bool SoundEnabled = true;
        public int CurrentLevel = 0;
        public int MaxOpenedLevel = 0;
        public bool IsChildMode = false;
        public int YearOfBirth = 1998;

        public bool isToyOpened(int toyId)
        {
            // IndexOf scans the list from the start and gives -1, so false, when the id was never
            // added.
            return (OpenedToys.IndexOf(toyId) >= 0);
        }
    }
}
