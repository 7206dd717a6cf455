/*
 * Models a magic stone item on top of BaseObject, holding its type, attribute type, quality and a
 * numeric value, and ordering stones by ID. AttributeText builds display text by formatting the
 * stored attribute template with the numeric value divided by 1000. AttributeCacheText exposes the
 * raw template within the assembly so it can be set.
 */
namespace UICache
{
    using Game;
    using System;

    public class MagicStone : BaseObject, IComparable<MagicStone>
    {
        public const byte MaxQuality = 12;
        private byte mType;
        private byte mAttributeType;
        private byte mQuality;
        private int mNumericValue;
        private string mAttributeText;

        /// <summary>
        /// Orders ascending by ID, and a null other always sorts first. For example, ID 5 against
        /// ID 7 gives −1, and ID 5 against null gives 1.
        /// </summary>
        public int CompareTo(MagicStone other)
        {
            if (other == null)
            {
                return 1;
            }
            if (base.ID > other.ID)
            {
                return 1;
            }
            if (base.ID == other.ID)
            {
                return 0;
            }
            return -1;
        }

        public byte Type
        {
            get
            {
                return this.mType;
            }
            // Assigns only when the value differs and has no other effect; the same holds for the
            // setters below.
            set
            {
                if (this.mType != value)
                {
                    this.mType = value;
                }
            }
        }

        public byte AttributeType
        {
            get
            {
                return this.mAttributeType;
            }
            set
            {
                if (this.mAttributeType != value)
                {
                    this.mAttributeType = value;
                }
            }
        }

        public byte Quality
        {
            get
            {
                return this.mQuality;
            }
            set
            {
                if (this.mQuality != value)
                {
                    this.mQuality = value;
                }
            }
        }

        public int NumericValue
        {
            get
            {
                return this.mNumericValue;
            }
            set
            {
                if (this.mNumericValue != value)
                {
                    this.mNumericValue = value;
                }
            }
        }

        public string AttributeText
        {
            get
            {
                // The value is divided by 1000 as a float before formatting. For example, 2500
                // fills the template's first placeholder with 2.5. If no template has been set,
                // string.Format receives null and throws.
                return string.Format(this.mAttributeText, ((float) this.mNumericValue) / 1000f);
            }
        }

        internal string AttributeCacheText
        {
            get
            {
                return this.mAttributeText;
            }
            set
            {
                this.mAttributeText = value;
            }
        }
    }
}
