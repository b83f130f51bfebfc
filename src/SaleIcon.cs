/*
 * On enable, shows itself only when FetchPrices reports a sale for saleSectionName.
 */
using UnityEngine;

public class SaleIcon : MonoBehaviour {

		public string saleSectionName;
		
		void OnEnable()
		{
			if (StoreManager.instance != null)
				gameObject.active = FetchPrices.SectionHasSale(saleSectionName);
		}
}
