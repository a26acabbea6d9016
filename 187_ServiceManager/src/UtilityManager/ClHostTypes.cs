namespace ServiceManager.UtilityManager
{
}
