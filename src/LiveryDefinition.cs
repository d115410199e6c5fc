using System;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Livery definition.
    /// </summary>
    public class LiveryDefinition
    {
        /// <summary>
        /// Every member stores what it is given; null and empty strings are accepted.
        /// </summary>
        string name;
        /// <summary>
        /// Sets the name of the livery.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get { return name; } set { name = value; } }

        /// <summary>
        /// Sets the identifier of this livery.
        /// </summary>
        /// <value>The identifier.</value>
        public Guid ID { get; set; }

        string description;
        /// <summary>
        /// Sets the description of this livery.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get { return description; } set { description = value; } }

        /// <summary>
        /// Nothing here ensures only one livery per aircraft sets this flag.
        /// </summary>
        bool isDefault;
        /// <summary>
        /// Sets a value indicating whether this <see cref="LiveryDefinition"/> is the default
        /// paint job.
        /// </summary>
        /// <value><c>true</c> if is default; otherwise, <c>false</c>.</value>
        public bool IsDefault { get { return isDefault; } set { isDefault = value; } }

        private bool isMatePaint;

        /// <summary>
        /// Sets whether this livery is a mate paint.
        /// </summary>
        /// <value><c>true</c> if is mate paint; otherwise, <c>false</c>.</value>
        public bool IsMatePaint { get { return isMatePaint; } set { isMatePaint = value; } }

        /// <summary>
        /// Kept as given with no separator or trimming added, so callers must supply any joining
        /// character themselves.
        /// </summary>
        private string texturePrefix;

        /// <summary>
        /// Sets the texture prefix.
        /// </summary>
        /// <value>The texture prefix.</value>
        public string TexturePrefix { get { return texturePrefix; } set { texturePrefix = value; } }

        /// <summary>
        /// Held by reference; null and empty arrays are accepted unchanged, and duplicate names are
        /// not removed.
        /// </summary>
        private string[] visibleGroups;

        /// <summary>
        /// Sets the names of primitives to show.
        /// </summary>
        /// <value>The visible groups.</value>
        public string[] VisibleGroups { get { return visibleGroups; } set { visibleGroups = value; } }

        private string variationPrefix;

        /// <summary>
        /// Gets or sets the variation prefix.
        /// </summary>
        /// <value>The variation prefix.</value>
        public string VariationPrefix { get { return variationPrefix; } set { variationPrefix = value; } }
    }
}
