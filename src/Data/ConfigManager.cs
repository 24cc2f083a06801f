using System;
using System.IO;
using System.Xml.Serialization;
using CawTab.Models;

namespace CawTab.Data
{
	/// <summary>
	/// Keeps the AppConfig as one XML file in the user's local application data folder.
	/// </summary>
	public class ConfigManager : IConfigManager
	{
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(AppConfig));

        static string ConfigPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CawTab.xml");

        public void SetActualConfig(AppConfig actConfig)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
            using (var stream = File.Create(ConfigPath))
            {
                serializer.Serialize(stream, actConfig);
            }
        }

        /// <summary>
        /// Reads the file on each call, so the object handed back is a new one.
        /// </summary>
        public AppConfig GetActualConfig()
        {
            if (!File.Exists(ConfigPath))
            {
                return new AppConfig { EndPoint = Constants.SoapUrl };
            }

            using (var stream = File.OpenRead(ConfigPath))
            {
                return (AppConfig)serializer.Deserialize(stream);
            }
        }
	}
}
