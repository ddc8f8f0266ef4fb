/*
 * Storage contract with two layers. The first gets and sets raw values by string key for strings,
 * bools, floats and ints. The second stores whole save models addressed by SaveModelCode, limited
 * by generic constraints to classes implementing ISaveModel. Clear works on one save model code;
 * ClearAll and ClearAllSaveModels take no code.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData;

namespace Bravator.Core.Utils
{
    public interface ILocalStorage
    {
        string LoadByKey(string key);
        void SaveByKey(string key, string value);
        /// <summary>
        /// The nullable return type lets null stand for no stored value, kept apart from false or
        /// zero.
        /// </summary>
        bool? LoadByKeyBool(string key);
        void SaveByKeyBool(string key, bool value);
        float? LoadByKeyFloat(string key);
        void SaveByKeyFloat(string key, float value);
        int? LoadByKeyInt(string key);
        void SaveByKeyInt(string key, int value);
        bool HasSave(SaveModelCode saveModelCode);
        bool IsValidSaveModel<T>(SaveModelCode saveModelCode) where T : class, ISaveModel;
        bool TryLoad<T>(SaveModelCode saveModelCode, out T result) where T : class, ISaveModel;
        T Load<T>(SaveModelCode saveModelCode) where T : class, ISaveModel;
        void Save(SaveModelCode saveModelCode, ISaveModel entity);
        void Clear(SaveModelCode saveModelCode);
        void ClearAll();
        void ClearAllSaveModels();
    }
}
