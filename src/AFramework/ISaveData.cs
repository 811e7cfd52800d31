/*
 * Contract for objects whose GetData SaveGameManager stores and hands back through SetData.
 */
namespace AFramework
{
    public interface ISaveData
    {
        object GetData();
        void SetData(string data);
        void RegisterSaveData();
    }
}
