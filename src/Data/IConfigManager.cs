/*
 * Contract for storing and reading back the current AppConfig.
 */
using CawTab.Models;

namespace CawTab.Data
{
	public interface IConfigManager
	{
        void SetActualConfig(AppConfig actConfig);
        AppConfig GetActualConfig();
	}
}
