/*
 * Saves and loads serializable objects as binary files named after the object's ToString plus
 * ".data", under a folder that depends on the platform. Loading deserializes synchronously and
 * replaces the caller's reference; saving runs asynchronously, writes a temporary file and then
 * moves it over the old one. Both take the same lock, so a load through this class never reads a
 * file while a save is rewriting it.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Framework
{
    public class StorageTool
    {
        #region 属性

        //默认路径
        private static string cfg_BasePath => Application.platform == RuntimePlatform.WindowsPlayer
            ? Application.dataPath
            : Application.persistentDataPath;

        public static string g_Country = string.Empty;

        #endregion

        #region 文件存储

        //判断文件是否存在
        public static bool FileExists(string name)
        {
            return File.Exists(cfg_BasePath + "/" + name + ".data");
        }

        //读取本地数据
        public static void LoadClassFromLocal<T>(ref T model)
        {
            // The object's ToString names the file, so the same kind of object must produce the
            // same text for saving and loading to meet.
            var path = cfg_BasePath + "/" + model + ".data";

            lock (lockObj)
            {
                // When no file exists, model keeps the value the caller passed in.
                if (File.Exists(path))
                {
                    var bf = new BinaryFormatter();

                    using (var file = File.Open(path, FileMode.OpenOrCreate, FileAccess.Read))
                    {
                        file.Seek(0, SeekOrigin.Begin);

                        model = (T) bf.Deserialize(file);

                        file.Close();
                    }
                }
            }
        }

        public static bool GetPathExists(string model)
        {
            var path = cfg_BasePath + "/" + model + ".data";
            if (File.Exists(path))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shared by loads and background saves so they never touch a file at the same time.
        /// </summary>
        private static object lockObj = 0;

        public static void SaveClassToLocal<T>(T model)
        {
            // The path is fixed now, on the calling thread, but the model is captured by
            // reference, so the file holds whatever the object contains when the background write
            // runs.
            var path = cfg_BasePath + "/" + model + ".data";

            Action action = () =>
            {
                try
                {
                    lock (lockObj)
                    {
                        // The new save is written beside the old one, which is replaced only
                        // once the write has succeeded.
                        using (var file = File.Create(path + ".tmp"))
                        {
                            var bf = new BinaryFormatter();

                            bf.Serialize(file, model);

                            file.Flush();

                            file.Close();

                            file.Dispose();
                        }

                        // File.Move fails when the destination already exists, so the old save is
                        // deleted first.
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }

                        File.Move(path + ".tmp", path);
                    }
                }
                catch (Exception e)
                {
                    // A failure is only logged; the caller is never told that the save did not
                    // happen.
                    Debugger.Log(e.Message);
                }
            };
            // Queues the write to run asynchronously; the completion callback ends the call
            // through the delegate passed as its state object.
            action.BeginInvoke((ar) =>
            {
                if (ar.IsCompleted)
                {
                    var del = (Action) ar.AsyncState;
                    if (del != null)
                    {
                        del.EndInvoke(ar);
                    }
                }
            }, action);
        }

        public static void DeleteLocal<T>(T model)
        {
            // Deletes synchronously and without taking the lock.
            var path = cfg_BasePath + "/" + model + ".data";
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        #endregion

        #region 公用

        public static string CountryCode()
        {
            return string.Empty;
        }

        #endregion
    }
}
