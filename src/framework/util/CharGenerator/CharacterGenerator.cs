using UnityEngine;

namespace Assets.valdaren.framework.util.CharGenerator
{
    /// <summary>
    /// Builds a character model from a config: '|'-separated element names, the base model first
    /// and then the parts put on it. Without character art there are no element meshes to load,
    /// so the generator is ready at once and each model is a blank object named after its base
    /// model, with the Animation that the soldier views play on.
    /// </summary>
    public class CharacterGenerator
    {
        private string[] elements;

        /// <summary>
        /// True once the shared element data is loaded; there is none to load here.
        /// </summary>
        public static bool ReadyToUse
        {
            get { return true; }
        }

        public static CharacterGenerator CreateWithConfig(string config)
        {
            CharacterGenerator generator = new CharacterGenerator();
            generator.elements = config.Split('|');
            return generator;
        }

        /// <summary>
        /// True once every element of the config is at hand, which here is as soon as the config
        /// is read.
        /// </summary>
        public bool ConfigReady
        {
            get { return elements != null; }
        }

        public GameObject Generate()
        {
            GameObject character = new GameObject(elements[0].Trim());
            character.AddComponent<Animation>();
            return character;
        }
    }
}
