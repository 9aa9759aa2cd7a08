/*
 * Plain data record with only public fields: an entry's name, id, several numeric and flag values
 * and its text, plus the GameObject and background UISprite that display it. It has no methods.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
    public class BookInfo
    {
        public string name;
        public int id;
        public int face;
        public byte startype;
        public bool islook;
        public byte job;
        public string info;
        public GameObject obj;
        public UISprite handbookbg;
    }
}
