// Stand-in for Code Stage Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): values kept XOR-masked in memory, prefs over PlayerPrefs.
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>Binary serialization keeps the masked fields; XML writes the plain number.</summary>
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable, IXmlSerializable
    {
        static int cryptoKey = 444444;

        [SerializeField] int currentCryptoKey;
        [SerializeField] int hiddenValue;

        ObscuredInt(int value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = value ^ currentCryptoKey;
        }

        int Decrypted { get { return hiddenValue ^ currentCryptoKey; } }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        /// <summary>
        /// Decrypts with no check; while ObscuredCheatingDetector runs, the toolkit's ObscuredInt
        /// also compares a fake copy and reports a mismatch, which never happens here.
        /// </summary>
        public static implicit operator int(ObscuredInt value) { return value.Decrypted; }

        public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.Decrypted + 1); }
        public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt(input.Decrypted - 1); }

        public bool Equals(ObscuredInt other) { return Decrypted == other.Decrypted; }
        public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
        public override int GetHashCode() { return Decrypted.GetHashCode(); }
        public override string ToString() { return Decrypted.ToString(); }
        public string ToString(string format) { return Decrypted.ToString(format); }
        public string ToString(string format, IFormatProvider provider) { return Decrypted.ToString(format, provider); }

        XmlSchema IXmlSerializable.GetSchema() { return null; }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            this = new ObscuredInt(reader.ReadElementContentAsInt());
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteValue(Decrypted);
        }
    }

    public static class ObscuredPrefs
    {
        public static void SetBool(string key, bool value)
        {
            // Stores a plain 0 or 1 under the raw key, where the toolkit's ObscuredPrefs encrypts
            // both key and value.
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key, 0) != 0 : defaultValue;
        }
    }
}
