/*
 * Loads gacha pool definitions from the "Xml/GachaPool" resource into a table keyed by pool id,
 * and returns pools for the two gacha screen types. Init must run before GetGachaPool, or the
 * table is empty and null comes back; GameManager's Init calls it after creating the singleton.
 * Each pool holds three flags and a list of weighted characters.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using UnityEngine;

public class GachaPoolManager : Singleton<GachaPoolManager>
{
    private GachaPoolManager() { }
    public class GachaCharacter
    {
        public int m_index;
        public float m_gachaWeight;
        private string m_nameKey;
        public string m_name
        {
            set { m_nameKey = value; }
            // Only the key is stored; each read returns TextHelper.Text of that key, not the raw
            // Name attribute.
            get { return TextHelper.Text(m_nameKey); }
        }
    }

    public class GachaPool
    {
        public int m_index;
        public bool m_isCharacterRepeat;
        public bool m_isUpgrade;
        public bool m_isUnlockSkin;
        public List<GachaCharacter> m_GachaCharacters = new List<GachaCharacter>();
    }
    public Hashtable m_GachaPools = new Hashtable();

    public void Init()
    {
        // Clearing first lets Init run again without Add below throwing on ids already present.
        m_GachaPools.Clear();

        XmlDocument xmlDoc = new XmlDocument();
        string resPath = "Xml/GachaPool";
        string xmlStr = Resources.Load(resPath).ToString();
        xmlDoc.LoadXml(xmlStr);
        XmlNodeList gachaPoolNodes = xmlDoc.SelectNodes("Document/GachaPools/GachaPool");
        foreach (XmlNode poolNode in gachaPoolNodes)
        {
            XmlElement xe = (XmlElement)poolNode;

            if (xe == null)
                continue;

            GachaPool pool = new GachaPool();
            // A missing or malformed attribute makes Parse throw, which aborts Init with the table
            // only partly filled.
            pool.m_index = Int32.Parse(xe.GetAttribute("id"));
            pool.m_isCharacterRepeat = Boolean.Parse(xe.GetAttribute("isCharacterRepeat"));
            pool.m_isUpgrade = Boolean.Parse(xe.GetAttribute("isUpgrade"));
            pool.m_isUnlockSkin = Boolean.Parse(xe.GetAttribute("isUnlockSkin"));

            pool.m_GachaCharacters.Clear();
            foreach (XmlNode cs in poolNode.ChildNodes)
            {
                // Only Character children count; comment nodes, whitespace and other elements are
                // skipped by name.
                if (cs.Name != "Character")
                {
                    continue;
                }

                XmlElement xe1 = (XmlElement)cs;
                if (xe1 == null)
                {
                    continue;
                }

                GachaCharacter character = new GachaCharacter();
                character.m_index = Int32.Parse(xe1.GetAttribute("Index"));
                character.m_name = xe1.GetAttribute("Name");
                // Parsed invariantly, so "0.5" reads the same whatever the current culture.
                character.m_gachaWeight = float.Parse(xe1.GetAttribute("GachaWeight"), System.Globalization.CultureInfo.InvariantCulture);
                pool.m_GachaCharacters.Add(character);
            }

            // Hashtable.Add throws if two pools share an id.
            m_GachaPools.Add(pool.m_index, pool);
        }
    }

    public GachaPool GetGachaPool(UIGachaType type)
    {
        GachaPool pool = null;

        switch (type)
        {
            case UIGachaType.GoldGacha:
                // The literal boxes to an int, matching the keys added in Init. A missing id
                // yields null, and any other enum value leaves pool null.
                pool = (GachaPool)m_GachaPools[0];   
                break;
            case UIGachaType.CardGacha:
                pool = (GachaPool)m_GachaPools[1];  
                break;
        }
        return pool;
    }
}
