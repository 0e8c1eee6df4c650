/*
 * Holds the item table. Each CSV row passed to OnCallback becomes an S_Data with a price, plus a
 * name, a description and a pickup message in four languages, stored under its item enum. GetData
 * reads a record back, and Release empties the table along with the base parser state.
 */
using UnityEngine;
using System.Collections.Generic;

public class RPCSVItem : GCSVParser
{
	public enum E_ITEM
	{
		None = 0,
		Hammer,
		Summon,
		Sleep,
		Sword,

		Total,
	}

	public struct S_Data
	{
		public E_ITEM eID;
		public GCryptValue<int> cvPrice;
		
		public string strNameEn;
		public string strDescEn;
		public string strGotMsgEn;

		public string strNameKo;
		public string strDescKo;
		public string strGotMsgKo;

		public string strNameJa;
		public string strDescJa;
		public string strGotMsgJa;

		public string strNameTh;
		public string strDescTh;
		public string strGotMsgTh;

		/// <summary>
		/// Creates the GCryptValue holder on first use, since a new or default S_Data starts with
		/// cvPrice null.
		/// </summary>
		public int nPrice { get { if (cvPrice == null) cvPrice = new GCryptValue<int>(); return cvPrice.value; } set { if (cvPrice == null) cvPrice = new GCryptValue<int>(); cvPrice.value = value; } }
	}

	Dictionary<E_ITEM, S_Data> m_hashData = null;

	public RPCSVItem()
	{
		m_hashData = new Dictionary<E_ITEM, S_Data>();

		SetCallback(new FuncNode(OnCallback));
	}

	public Dictionary<E_ITEM, S_Data> hashData { get { return m_hashData; } }

	~RPCSVItem() { Release(); }

	public override void Release() 
	{
		base.Release();
		m_hashData.Clear();
	}
	
	public void OnCallback(Dictionary<string, string> hashValue)
	{
		S_Data sData = new S_Data();

		// The integer id is cast to E_ITEM; an id of 3, for example, becomes Sleep.
		sData.eID        = (E_ITEM)GetItem_Int(hashValue, "id");
		sData.nPrice     = GetItem_Int(hashValue, "price");

		sData.strNameEn  = GetItem_Str(hashValue, "nameEn");
		sData.strDescEn  = GetItem_Str(hashValue, "descEn");
		sData.strGotMsgEn= GetItem_Str(hashValue, "got_msgEn");

		sData.strNameKo  = GetItem_Str(hashValue, "nameKo");
		sData.strDescKo  = GetItem_Str(hashValue, "descKo");
		sData.strGotMsgKo= GetItem_Str(hashValue, "got_msgKo");

		sData.strNameJa  = GetItem_Str(hashValue, "nameJa");
		sData.strDescJa  = GetItem_Str(hashValue, "descJa");
		sData.strGotMsgJa= GetItem_Str(hashValue, "got_msgJa");

		sData.strNameTh  = GetItem_Str(hashValue, "nameTh");
		sData.strDescTh  = GetItem_Str(hashValue, "descTh");
		sData.strGotMsgTh= GetItem_Str(hashValue, "got_msgTh");

		// A second row with the same id throws here, because Dictionary.Add rejects duplicate
		// keys.
		m_hashData.Add(sData.eID, sData);
	}

	public S_Data GetData(E_ITEM eID)
	{
		S_Data sData;
		if (m_hashData.TryGetValue(eID, out sData))
		{
			return sData;
		}

		// An unknown id gets a default record: eID None, null strings and a null price holder.
		return new S_Data();
	}
}
