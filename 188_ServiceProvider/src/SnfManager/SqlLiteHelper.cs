using UtilityManager;

namespace ServiceProvider.SnfManager
{
    public class SqlLiteHelper
    {        
    }
}
