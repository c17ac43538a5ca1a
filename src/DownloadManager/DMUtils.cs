/*
 * Declares an empty DMUtils class with only a parameterless constructor.
 */
namespace DownloadManager
{
    public class DMUtils
    {      
        
        public DMUtils()
        {
        }
    }
}
