/*
 * Loads the player growth table from the PlayerTable XML resource once, in the constructor, and
 * answers lookups by player level. The constructor creates the list before LoadXml fills it, so
 * every query after construction sees the whole table. Each query is a linear scan that returns
 * the first row whose level matches, or -1 when none does.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

////플레이어 성장 테이블

namespace PlayerTable
{
    public class CPlayerTable
    {
        /// <summary>
        /// One XML row, holding the Level, Exp and NextFloorLv values.
        /// </summary>
        public struct Table
        {
            public int Lv;
            public int Exp;
            public int NextFloorAbleLv;
        }

        private List<Table> tableList;

        public CPlayerTable()
        {
            tableList = new List<Table>();
            LoadXml();
        }

        void LoadXml()
        {
            TextAsset xml = (TextAsset)Resources.Load("xml/PlayerTable");

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml.text);

            ParsingXml(xmlDoc);

            xmlDoc.RemoveAll();
            xmlDoc = null;
        }
        /// <summary>
        /// Every child of the root must be an element with Level, Exp and NextFloorLv children
        /// holding integers. A non-element child fails the foreach cast, and a missing child or
        /// non-numeric text throws.
        /// </summary>
        void ParsingXml(XmlDocument data)
        {
            XmlElement root = data.DocumentElement;
            XmlNodeList nodeList = root.ChildNodes;

            foreach (XmlElement node in nodeList)
            {
                Table table = new Table();
                table.Lv = int.Parse(node["Level"].InnerText);
                table.Exp = int.Parse(node["Exp"].InnerText);
                table.NextFloorAbleLv = int.Parse(node["NextFloorLv"].InnerText);
                tableList.Add(table);
            }
        }
        //인자 : 플레이어 레벨
        //결과 : 다음 레벨까지 필요한 경험치
        public int GetNextExp(int curLevel)
        {
            foreach (Table data in tableList)
            {
                if (data.Lv == curLevel)
                {
                    return data.Exp;
                }
            }
            return -1;
        }

        //인자 : 플레이어 레벨
        //결과 : 다음 층으로 이동할수있는 레벨
        public int GetNextFloorLevel(int playerlevel)
        {
            foreach (Table data in tableList)
            {
                if (data.Lv == playerlevel)
                {
                    return data.NextFloorAbleLv;
                }
            }
            return -1;
        }
    }
}
