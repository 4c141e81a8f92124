using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace ZenriZo.GameLogic
{
    public class MySerialization : MonoBehaviour
    {

        public void SaveObjToUserPref(string key, System.Object gObj)
        {
            //Save GameState
            PlayerPrefs.SetString(key, SerializeObject(gObj));
        }

        public System.Object LoadObjFromUserPref(string key)
        {
            string sState = PlayerPrefs.GetString(key);
            if (sState.Trim() != string.Empty)
            {
                return DeserializeObject(sState);
            }

            return null;
        }


        #region Serialization

        private static string SerializeObject(System.Object o)
        {
            if (!o.GetType().IsSerializable)
            {
                return null;
            }

            {
                using (var ms = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(ms, o);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        private static System.Object DeserializeObject(string str)
        {
            byte[] bytes = Convert.FromBase64String(str);
            {
                using (var ms = new MemoryStream(bytes))
                {
                    return new BinaryFormatter().Deserialize(ms);
                }
            }
        }
        #endregion Serialization

    }
}
