/*
 * Turns progress into new unlocks: birdUnlockCheck reads bird values, item stages and trophy
 * stages from the sibling inventory components and raises birds and trophies to match. Item stage
 * 2 means bought and trophy stage 3 means achieved; birds are tested as value above 1. The checks
 * run once, top to bottom, so a stage raised by a later block is only seen by earlier blocks on
 * the next call. Start only caches components and calls CheckUnlock.
 */
using System;
using UnityEngine;

[Serializable]
public class UnlockContnroller : MonoBehaviour
{
	private BirdInventory bi;

	private FeedInventory fi;

	private TrophyInventory ti;

	private ItemInventory ii;

	private GameController gameController;

	private BirdFactory birdFactory;

	public UnlockContnroller() : base()
	{
	}

	public virtual void Start()
	{
		// All six components are read from this GameObject, so they must share it.
		bi = (BirdInventory)transform.GetComponent(typeof(BirdInventory));
		fi = (FeedInventory)transform.GetComponent(typeof(FeedInventory));
		ti = (TrophyInventory)transform.GetComponent(typeof(TrophyInventory));
		ii = (ItemInventory)transform.GetComponent(typeof(ItemInventory));
		gameController = (GameController)gameObject.GetComponent(typeof(GameController));
		birdFactory = (BirdFactory)gameObject.GetComponent(typeof(BirdFactory));
		CheckUnlock();
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Empty body: Start's call leaves every stage as loaded.
	/// </summary>
	public virtual void CheckUnlock()
	{
	}

	public virtual void birdUnlockCheck()
	{
		int totalWatchPoint = gameController.getTotalWatchPoint();
		// Awake only moves stage 0 to 1, so calling it again after a Sturnus sighting leaves the
		// trophy where it is.
		if (bi.getBirdValue(InventoryBird.Sturnus_cineraceus_M) > 0 || bi.getBirdValue(InventoryBird.Sturnus_cineraceus_F) > 0)
		{
			ti.trophyAwake(InventoryTrophy.Sturnus_cineraceus);
		}
		// Awake then unlock takes the combined trophy from 0 straight to 2 in one pass; the order
		// matters, since unlock alone does nothing at 0.
		if (2 < ti.getTrophyValue(InventoryTrophy.Passer_montanus) && 2 < ti.getTrophyValue(InventoryTrophy.Sturnus_cineraceus))
		{
			ti.trophyAwake(InventoryTrophy.Passer_and_Sturnus);
			ti.trophyUnlock(InventoryTrophy.Passer_and_Sturnus);
		}
		// Both lugens birds must be seen and the bush bought before the leucopsis pair opens.
		if (1 < bi.getBirdValue(InventoryBird.Motacilla_alba_lugens_M) && 1 < bi.getBirdValue(InventoryBird.Motacilla_alba_lugens_F) && ii.getItemValue(InventoryItem.BUSH) == 2)
		{
			bi.birdUnlock(InventoryBird.Motacilla_alba_leucopsis_M);
			bi.birdUnlock(InventoryBird.Motacilla_alba_leucopsis_F);
		}
		// Only awakened here; no block of this method unlocks BlueBirds.
		if (1 < bi.getBirdValue(InventoryBird.Tarsiger_cyanurus_M) || 1 < bi.getBirdValue(InventoryBird.Cyanoptila_cyanomelana_M) || 1 < bi.getBirdValue(InventoryBird.Luscinia_cyane_M))
		{
			ti.trophyAwake(InventoryTrophy.BlueBirds);
		}
		// Awake and unlock run together, once all three singers have been seen, because nothing
		// else in this method unlocks this trophy.
		if (1 < bi.getBirdValue(InventoryBird.Cettia_diphone_C) && 1 < bi.getBirdValue(InventoryBird.Cyanoptila_cyanomelana_M) && 1 < bi.getBirdValue(InventoryBird.Luscinia_akahige_M))
		{
			ti.trophyAwake(InventoryTrophy.ThreeSingers);
			ti.trophyUnlock(InventoryTrophy.ThreeSingers);
		}
		// Once AllBirds is achieved, both late species open and their trophies wake, ready for the
		// checks below.
		if (2 < ti.getTrophyValue(InventoryTrophy.AllBirds))
		{
			bi.birdUnlock(InventoryBird.Terpsiphone_atrocaudata_F);
			ti.trophyAwake(InventoryTrophy.Terpsiphone_atrocaudata);
			bi.birdUnlock(InventoryBird.Accipiter_gularis_F);
			bi.birdUnlock(InventoryBird.Accipiter_gularis_M);
			ti.trophyAwake(InventoryTrophy.Accipiter_gularis);
		}
		// Seeing the female unlocks the trophy and then opens the male.
		if (1 < bi.getBirdValue(InventoryBird.Terpsiphone_atrocaudata_F))
		{
			ti.trophyUnlock(InventoryTrophy.Terpsiphone_atrocaudata);
			bi.birdUnlock(InventoryBird.Terpsiphone_atrocaudata_M);
		}
		if (1 < bi.getBirdValue(InventoryBird.Accipiter_gularis_F) || 1 < bi.getBirdValue(InventoryBird.Accipiter_gularis_M))
		{
			ti.trophyUnlock(InventoryTrophy.Accipiter_gularis);
		}
		// Example: with both species and grandis seen but the butterfly net unbought, the
		// Motacilla trophy is still 0, so this unlock does nothing until the net's block wakes it
		// at stage 1.
		if ((1 < bi.getBirdValue(InventoryBird.Motacilla_alba_lugens_M) || 1 < bi.getBirdValue(InventoryBird.Motacilla_alba_lugens_F)) && (1 < bi.getBirdValue(InventoryBird.Motacilla_cinerea_M) || 1 < bi.getBirdValue(InventoryBird.Motacilla_cinerea_F)))
		{
			if (1 < bi.getBirdValue(InventoryBird.Motacilla_grandis_C))
			{
				ti.trophyUnlock(InventoryTrophy.Motacilla);
			}
		}
		// Works the same way: the Poecile trophy is woken only below, once Hypsipetes amaurotis
		// has been seen.
		if ((1 < bi.getBirdValue(InventoryBird.Parus_minor_M) || 1 < bi.getBirdValue(InventoryBird.Parus_minor_F)) && 1 < bi.getBirdValue(InventoryBird.Poecile_montanus_C))
		{
			if (1 < bi.getBirdValue(InventoryBird.Poecile_varius_varius_C) || 1 < bi.getBirdValue(InventoryBird.Poecile_varius_owstoni_C))
			{
				ti.trophyUnlock(InventoryTrophy.Poecile);
			}
		}
		// Needs four trophies achieved; awake and unlock together leave Feeding_Party at 2, ready
		// to achieve.
		if (2 < ti.getTrophyValue(InventoryTrophy.Poecile) && 2 < ti.getTrophyValue(InventoryTrophy.Aegithalos_caudatus) && 2 < ti.getTrophyValue(InventoryTrophy.Zosterops_japonicus) && 2 < ti.getTrophyValue(InventoryTrophy.Sitta_europaea))
		{
			ti.trophyAwake(InventoryTrophy.Feeding_Party);
			ti.trophyUnlock(InventoryTrophy.Feeding_Party);
		}
		// From here down each block is gated by one bought item, opening that item's birds and
		// waking their trophies.
		if (ii.getItemValue(InventoryItem.BASKET) == 2)
		{
			bi.birdUnlock(InventoryBird.Hypsipetes_amaurotis_C);
			ti.trophyAwake(InventoryTrophy.Hypsipetes_amaurotis);
		}
		// Seeing Hypsipetes amaurotis, opened by the basket, opens Zosterops and the Parus pair
		// and wakes the Poecile trophy used above.
		if (1 < bi.getBirdValue(InventoryBird.Hypsipetes_amaurotis_C))
		{
			bi.birdUnlock(InventoryBird.Zosterops_japonicus_C);
			ti.trophyAwake(InventoryTrophy.Zosterops_japonicus);
			bi.birdUnlock(InventoryBird.Parus_minor_M);
			bi.birdUnlock(InventoryBird.Parus_minor_F);
			ti.trophyAwake(InventoryTrophy.Poecile);
		}
		// The net's block also wakes the Motacilla trophy that the check above unlocks.
		if (ii.getItemValue(InventoryItem.BUTTERFLY_NET) == 2)
		{
			bi.birdUnlock(InventoryBird.Troglodytes_troglodytes_C);
			ti.trophyAwake(InventoryTrophy.Troglodytes_troglodytes);
			bi.birdUnlock(InventoryBird.Motacilla_alba_lugens_M);
			bi.birdUnlock(InventoryBird.Motacilla_alba_lugens_F);
			ti.trophyAwake(InventoryTrophy.Motacilla);
			bi.birdUnlock(InventoryBird.Poecile_montanus_C);
			bi.birdUnlock(InventoryBird.Tarsiger_cyanurus_M);
			bi.birdUnlock(InventoryBird.Tarsiger_cyanurus_F);
			bi.birdUnlock(InventoryBird.Ficedula_narcissina_M);
			bi.birdUnlock(InventoryBird.Ficedula_narcissina_F);
			ti.trophyAwake(InventoryTrophy.Ficedula_narcissina);
			bi.birdUnlock(InventoryBird.Turdus_chrysolaus_M);
			bi.birdUnlock(InventoryBird.Turdus_chrysolaus_F);
			ti.trophyAwake(InventoryTrophy.Turdus_chrysolaus);
		}
		// Sickle opens Poecile varius varius, which the trowel block tests before opening owstoni.
		if (ii.getItemValue(InventoryItem.SICKLE) == 2)
		{
			bi.birdUnlock(InventoryBird.Alauda_arvensis_C);
			ti.trophyAwake(InventoryTrophy.Alauda_arvensis);
			bi.birdUnlock(InventoryBird.Emberiza_fucata_M);
			bi.birdUnlock(InventoryBird.Emberiza_fucata_F);
			bi.birdUnlock(InventoryBird.Emberiza_cioides_M);
			bi.birdUnlock(InventoryBird.Emberiza_cioides_F);
			ti.trophyAwake(InventoryTrophy.Emberiza);
			bi.birdUnlock(InventoryBird.Pyrrhula_pyrrhula_griseiventris_M);
			bi.birdUnlock(InventoryBird.Pyrrhula_pyrrhula_griseiventris_F);
			ti.trophyAwake(InventoryTrophy.Pyrrhula_pyrrhula);
			bi.birdUnlock(InventoryBird.Cyanopica_cyanus_C);
			ti.trophyAwake(InventoryTrophy.Cyanopica_cyanus);
			bi.birdUnlock(InventoryBird.Sitta_europaea_C);
			ti.trophyAwake(InventoryTrophy.Sitta_europaea);
			bi.birdUnlock(InventoryBird.Aegithalos_caudatus_C);
			ti.trophyAwake(InventoryTrophy.Aegithalos_caudatus);
			bi.birdUnlock(InventoryBird.Poecile_varius_varius_C);
			bi.birdUnlock(InventoryBird.Passer_rutilans_M);
			bi.birdUnlock(InventoryBird.Passer_rutilans_F);
			ti.trophyAwake(InventoryTrophy.Passer_rutilans);
		}
		// Trowel opens all three ThreeSingers birds: Cettia diphone, Cyanoptila cyanomelana and
		// Luscinia akahige.
		if (ii.getItemValue(InventoryItem.TROWEL) == 2)
		{
			bi.birdUnlock(InventoryBird.Regulus_regulus_M);
			bi.birdUnlock(InventoryBird.Regulus_regulus_F);
			ti.trophyAwake(InventoryTrophy.Regulus_regulus);
			bi.birdUnlock(InventoryBird.Luscinia_akahige_M);
			bi.birdUnlock(InventoryBird.Luscinia_akahige_F);
			ti.trophyAwake(InventoryTrophy.Luscinia_akahige);
			bi.birdUnlock(InventoryBird.Luscinia_cyane_M);
			bi.birdUnlock(InventoryBird.Luscinia_cyane_F);
			bi.birdUnlock(InventoryBird.Dendrocopos_kizuki_M);
			bi.birdUnlock(InventoryBird.Dendrocopos_kizuki_F);
			ti.trophyAwake(InventoryTrophy.Dendrocopos_kizuki);
			bi.birdUnlock(InventoryBird.Picus_awokera_M);
			bi.birdUnlock(InventoryBird.Picus_awokera_F);
			ti.trophyAwake(InventoryTrophy.Picus_awokera);
			bi.birdUnlock(InventoryBird.Cettia_diphone_C);
			ti.trophyAwake(InventoryTrophy.Cettia_diphone);
			bi.birdUnlock(InventoryBird.Lanius_bucephalus_M);
			bi.birdUnlock(InventoryBird.Lanius_bucephalus_F);
			ti.trophyAwake(InventoryTrophy.Lanius);
			ti.trophyAwake(InventoryTrophy.Lanius_Hunting);
			bi.birdUnlock(InventoryBird.Cuculus_poliocephalus_C);
			ti.trophyAwake(InventoryTrophy.Cuculus_poliocephalus);
			bi.birdUnlock(InventoryBird.Pitta_nympha_C);
			ti.trophyAwake(InventoryTrophy.Pitta_nympha);
			bi.birdUnlock(InventoryBird.Cyanoptila_cyanomelana_M);
			bi.birdUnlock(InventoryBird.Cyanoptila_cyanomelana_F);
			ti.trophyAwake(InventoryTrophy.Cyanoptila_cyanomelana);
			// Owstoni needs varius seen, and varius opens only in the sickle block, so this needs
			// both tools bought.
			if (1 < bi.getBirdValue(InventoryBird.Poecile_varius_varius_C))
			{
				bi.birdUnlock(InventoryBird.Poecile_varius_owstoni_C);
			}
			// Dendrocopos major needs both kizuki sexes seen.
			if (1 < bi.getBirdValue(InventoryBird.Dendrocopos_kizuki_M) && 1 < bi.getBirdValue(InventoryBird.Dendrocopos_kizuki_F))
			{
				bi.birdUnlock(InventoryBird.Dendrocopos_major_M);
				bi.birdUnlock(InventoryBird.Dendrocopos_major_F);
				ti.trophyAwake(InventoryTrophy.Dendrocopos_major);
			}
			if (1 < bi.getBirdValue(InventoryBird.Cuculus_poliocephalus_C))
			{
				bi.birdUnlock(InventoryBird.Cuculus_poliocephalus_R);
			}
		}
		// Without pond water the method ends here, so any check added below runs only after pond
		// water is bought.
		if (ii.getItemValue(InventoryItem.POND_WATER) != 2)
		{
			return;
		}
		bi.birdUnlock(InventoryBird.Monticola_solitarius_M);
		bi.birdUnlock(InventoryBird.Monticola_solitarius_F);
		ti.trophyAwake(InventoryTrophy.Monticola_solitarius);
		bi.birdUnlock(InventoryBird.Motacilla_cinerea_M);
		bi.birdUnlock(InventoryBird.Motacilla_cinerea_F);
		bi.birdUnlock(InventoryBird.Eurystomus_orientalis_C);
		ti.trophyAwake(InventoryTrophy.Eurystomus_orientalis);
		bi.birdUnlock(InventoryBird.Alcedo_atthis_M);
		bi.birdUnlock(InventoryBird.Alcedo_atthis_F);
		ti.trophyAwake(InventoryTrophy.Alcedo_atthis);
		// Halcyon needs both Alcedo sexes seen.
		if (1 < bi.getBirdValue(InventoryBird.Alcedo_atthis_M) && 1 < bi.getBirdValue(InventoryBird.Alcedo_atthis_F))
		{
			bi.birdUnlock(InventoryBird.Halcyon_coromando_C);
			ti.trophyAwake(InventoryTrophy.Halcyon_coromando);
		}
		// Lanius cristatus needs both bucephalus sexes seen, and bucephalus opens in the trowel
		// block.
		if (1 < bi.getBirdValue(InventoryBird.Lanius_bucephalus_M) && 1 < bi.getBirdValue(InventoryBird.Lanius_bucephalus_F))
		{
			bi.birdUnlock(InventoryBird.Lanius_cristatus_M);
			bi.birdUnlock(InventoryBird.Lanius_cristatus_F);
		}
		// Motacilla grandis opens here, and it is the third bird the Motacilla trophy check above
		// needs.
		if (1 < bi.getBirdValue(InventoryBird.Motacilla_alba_lugens_M) && 1 < bi.getBirdValue(InventoryBird.Motacilla_alba_lugens_F))
		{
			bi.birdUnlock(InventoryBird.Motacilla_grandis_C);
		}
	}
}
