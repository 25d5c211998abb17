/*
 * Lazily creates and hands out one shared instance through Instance, though the public constructor
 * still allows others.
 */
using System.Runtime.InteropServices;

namespace IEPlugin
{
    [ComVisibleAttribute(false)]
	public class GlobalData
	{
        private static GlobalData instance;

        public GlobalData()
        {
        }

        public static GlobalData Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GlobalData();
                }
                return instance;
            }
        }
	}
}
