using LifeCycles.Game;
using LITSgraphic.Tools;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace LifeCycles
{
    /// <summary>
    /// Lets a world file name only the types that a saved <see cref="World"/>
    /// and its <see cref="Settings"/> are made of, so that loading one
    /// creates no other objects.
    /// </summary>
    public class WorldBinder : SerializationBinder
    {
        /// <summary>
        /// Gets the type that a world file names, or throws where it isn't one of those.
        /// </summary>
        public override Type BindToType (string assemblyName, string typeName)
        {
            // The assembly name in the file is not consulted; the type is sought only in World's
            // assembly, where Assembly.GetType gives null for a name it does not hold.
            Type type = typeof (World).Assembly.GetType (typeName);
            // Vector2 and Color come from other assemblies, so only an exact full-name match lets
            // them in.
            if (type == null && typeName == typeof (Vector2).FullName)
                type = typeof (Vector2);
            if (type == null && typeName == typeof (Color).FullName)
                type = typeof (Color);
            if (type == null)
                throw new SerializationException ("A world file may not hold " + typeName + ".");
            return type;
        }
    }
}
