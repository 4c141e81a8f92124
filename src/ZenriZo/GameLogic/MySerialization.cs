/*
 * Stores objects in Unity PlayerPrefs as strings: SaveObjToUserPref binary-serialises an object
 * and Base64-encodes the bytes, and LoadObjFromUserPref reverses this. On load, a binder limits
 * the types the bytes may create to a fixed list, and any other type throws SerializationException
 * instead of producing an object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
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
            // A missing key reads as an empty string, so blank or whitespace-only values return
            // null before Base64 decoding.
            if (sState.Trim() != string.Empty)
            {
                return DeserializeObject(sState);
            }

            return null;
        }


        #region Serialization

        private static string SerializeObject(System.Object o)
        {
            // Types without the Serializable attribute give null rather than an exception.
            if (!o.GetType().IsSerializable)
            {
                return null;
            }

            {
                using (var ms = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(ms, o);
                    // Base64 turns the bytes into text that PlayerPrefs.SetString can store.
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
                    return new BinaryFormatter { Binder = new GameStatusBinder() }.Deserialize(ms);
                }
            }
        }

        // Saved bytes may name any type: only the game status and its parts are made from them.
        private sealed class GameStatusBinder : SerializationBinder
        {
            private static readonly Type[] allowedTypes = { typeof(GameStatus), typeof(Level), typeof(Level[]), typeof(List<int>), typeof(List<Level>) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // A name that does not resolve gives null, which is not in the list, so it throws
                // as well.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (Array.IndexOf(allowedTypes, type) < 0)
                {
                    throw new SerializationException("Saved data holds a type that is not the game status: " + typeName);
                }
                return type;
            }
        }
        #endregion Serialization

    }
}
