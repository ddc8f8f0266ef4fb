/*
 * Holds one progress save model that is read as YAML from local storage under a fixed key. Each
 * Save writes the whole model back under that key. Load runs in the constructor, so Model is set
 * from the first access onward.
 */
using Bravator.Core.Domain.Saves;
using Bravator.Core.Utils;
using YamlDotNet.Serialization;

namespace Bravator.Core.Domain.Services
{
    public class ProgressStorage
    {
        private readonly ILocalStorage _localStorage;
        private readonly string _key;

        public ProgressSaveModel Model { get; private set; }

        public ProgressStorage(ILocalStorage localStorage, string key)
        {
            _localStorage = localStorage;
            _key = key;
            Load();
        }

        public void Load()
        {
            var text = _localStorage?.LoadByKey(_key);
            Model = null;
            // Missing or empty text, and text the YAML deserializer rejects, leave Model null so
            // the defaults below apply.
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    Model = new Deserializer().Deserialize<ProgressSaveModel>(text);
                }
                catch (YamlDotNet.Core.YamlException)
                {
                    Model = null;
                }
            }

            Model ??= new ProgressSaveModel();
            Model.Unsealed ??= new System.Collections.Generic.List<string>();
            Model.Revealed ??= new System.Collections.Generic.List<string>();
        }

        public void Save()
        {
            _localStorage?.SaveByKey(_key, new Serializer().Serialize(Model));
        }

        /// <summary>
        /// Reset overwrites the stored data with a fresh model instead of removing the key. It does
        /// not apply the list defaults that Load applies.
        /// </summary>
        public void Reset()
        {
            Model = new ProgressSaveModel();
            Save();
        }
    }
}
