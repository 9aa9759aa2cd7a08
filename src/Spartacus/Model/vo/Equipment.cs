/*
 * Plain data for one equipment item: name, ids, jagged property arrays, type and level, a soldier
 * id, count, new flag and the EquipmentEffect entries attached to it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Assets.valdaren.Spartacus.Model.vo {
    public class Equipment {
        public string name;
        public int id;
        public byte property_lv;//装备合成表
        public short configId;//装备合成表
        public int[][] property;
        public int soldier_id;
        public bool isNew;
        public int count;
        public byte type;//装备类型
        public byte equiplv; //装备等级
        public List<EquipmentEffect> equipmentEffectList;
       
    }
}
