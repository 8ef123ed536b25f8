using UnityEngine;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.SubUnits;


public class SoundAssetHolder : MonoBehaviour
{
        public AudioClip[] DebugStrikeSounds;
        public AudioClip[] DebugDeathSounds;
    
	//Attaques
	public AudioClip[] CERBER_JUN_ATT;
	public AudioClip[] SWORD;
	public AudioClip[] CHEVAL_ATT;
	public AudioClip[] COUTEAU;
	public AudioClip[] ART_LOURD_ATT;
	public AudioClip[] TIR1;
	public AudioClip[] MEDECIN_ATT;
	public AudioClip[] PRETRE_ATT;
	public AudioClip[] SHAMAN_ATT;
	public AudioClip[] BAT_ATT;
	public AudioClip[] CYCLOPE_ATT;
	public AudioClip[] PHILO_ATT;
	public AudioClip[] GRE_SPE_ATT;
	public AudioClip[] PRETRESSE_ATT;
	public AudioClip[] SIMURGHS_ATT;
	public AudioClip[] MOMIE_ATT;
	public AudioClip[] EGY_PRETRE_ATT;
	public AudioClip[] BATON;
	public AudioClip[] MOLOCH_ATT;
	public AudioClip[] ELEPHANT_ATT;
	public AudioClip[] CAR_SPE_ATT;
	public AudioClip[] HACHE;
	public AudioClip[] FENRIR_ATT;
	public AudioClip[] GRIF_ATT;
	public AudioClip[] GREYON_ATT;
	public AudioClip[] MINO_ATT;
	public AudioClip[] HYDRE_ATT;
	public AudioClip[] TITAN_ATT;
	public AudioClip[] MEDUSE_ATT;
	public AudioClip[] SPHINX_ATT;
	public AudioClip[] PHENIX_ATT;
	public AudioClip[] LADON_ATT;
	public AudioClip[] SCORP_ATT;
	public AudioClip[] CHIM_ATT;
	//Morts
	public AudioClip[] CERBER_JUN_MORT;
	public AudioClip[] ROM_INF_MORT;
	public AudioClip[] CHEVAL_MORT;
	public AudioClip[] ROM_ASS_MORT;
	public AudioClip[] ART_LOURD_MORT;
	public AudioClip[] TIR_MORT;
	public AudioClip[] MEDECIN_MORT;
	public AudioClip[] PRETRE_MORT;
	public AudioClip[] ROM_HERO_MORT;
	public AudioClip[] BAT_MORT;
	public AudioClip[] CYCLOPE_MORT;
	public AudioClip[] GRE_INF_MORT;
	public AudioClip[] PHILO_MORT;
	public AudioClip[] GRE_SPE_MORT;
	public AudioClip[] PRETRESSE_MORT;
	public AudioClip[] GRE_HERO_MORT;
	public AudioClip[] SIMURGHS_MORT;
	public AudioClip[] PER_INF_MORT;
	public AudioClip[] PER_ASS_MORT;
	public AudioClip[] FEMME_MORT;
	public AudioClip[] PER_HERO_MORT;
	public AudioClip[] MOMIE_MORT;
	public AudioClip[] EGY_TIR_MORT;
	public AudioClip[] EGY_ASS_MORT;
	public AudioClip[] EGY_PRETRE_MORT;
	public AudioClip[] EGY_HERO_MORT;
	public AudioClip[] MOLOCH_MORT;
	public AudioClip[] ELEPHANT_MORT;
	public AudioClip[] CAR_ASS_MORT;
	public AudioClip[] CAR_SPE_MORT;
	public AudioClip[] CAR_HERO_MORT;
	public AudioClip[] BARB_INF_MORT;
	public AudioClip[] FENRIR_MORT;
	public AudioClip[] GRIF_MORT;
	public AudioClip[] GREYON_MORT;
	public AudioClip[] MINO_MORT;
	public AudioClip[] HYDRE_MORT;
	public AudioClip[] TITAN_MORT;
	public AudioClip[] MEDUSE_MORT;
	public AudioClip[] SPHINX_MORT;
	public AudioClip[] PHENIX_MORT;
	public AudioClip[] LADON_MORT;
	public AudioClip[] SCORP_MORT;
	public AudioClip[] CHIM_MORT;
	public AudioClip[] GEN_ROM_MORT;
	public AudioClip[] GEN_GREC_MORT;
	public AudioClip[] GEN_PER_MORT;
	public AudioClip[] GEN_PER_FEM_MORT;
	public AudioClip[] GEN_EGY_MORT;
	public AudioClip[] GEN_EGY_FEM_MORT;
	public AudioClip[] GEN_CAR_MORT;
	public AudioClip[] GEN_CAR_FEM_MORT;




    private Dictionary<CivilizationType, Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>> _puzzleSubUnitsSoundContainers;
    private Dictionary<int, Dictionary<PuzzleSoundContext, AudioClip[]>> _puzzleMonstersSoundContainers;
    
    
    private void Awake()
    {
        //******************//
        //* Sub Units    *//
        //******************//
        _puzzleSubUnitsSoundContainers = new Dictionary<CivilizationType, Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>>();
        _puzzleMonstersSoundContainers = new Dictionary<int, Dictionary<PuzzleSoundContext, AudioClip[]>>();

        //Rome
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsRome = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> ();
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.ROME, puzzleSubUnitsRome);
        {
        	Dictionary<PuzzleSoundContext, AudioClip[]> cerberJun = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			cerberJun.Add(PuzzleSoundContext.DIE, CERBER_JUN_MORT);
			cerberJun.Add(PuzzleSoundContext.STRIKE, CERBER_JUN_ATT);
			puzzleSubUnitsRome.Add(typeof(Mythique), cerberJun);

			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			infanterie.Add(PuzzleSoundContext.DIE, ROM_INF_MORT);
			infanterie.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsRome.Add(typeof(Infanterie), infanterie);

			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			cavalerie.Add(PuzzleSoundContext.DIE, CHEVAL_MORT);
			cavalerie.Add(PuzzleSoundContext.STRIKE, CHEVAL_ATT);
			puzzleSubUnitsRome.Add(typeof(Cavalerie), cavalerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> assassin = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			assassin.Add(PuzzleSoundContext.DIE, ROM_ASS_MORT);
			assassin.Add(PuzzleSoundContext.STRIKE, COUTEAU);
			puzzleSubUnitsRome.Add(typeof(Assassin), assassin);

			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			eclaireur.Add(PuzzleSoundContext.DIE, CHEVAL_MORT);
			eclaireur.Add(PuzzleSoundContext.STRIKE, CHEVAL_ATT);
			puzzleSubUnitsRome.Add(typeof(Eclaireur), eclaireur);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			artillerie.Add(PuzzleSoundContext.DIE, ART_LOURD_MORT);
			artillerie.Add(PuzzleSoundContext.STRIKE, ART_LOURD_ATT);
			puzzleSubUnitsRome.Add(typeof(Artillerie), artillerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> tir = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			tir.Add(PuzzleSoundContext.DIE, TIR_MORT);
			tir.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsRome.Add(typeof(Tir), tir);

			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			special.Add(PuzzleSoundContext.DIE, MEDECIN_MORT);
			special.Add(PuzzleSoundContext.STRIKE, MEDECIN_ATT);
			puzzleSubUnitsRome.Add(typeof(Special), special);

			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			pretre.Add(PuzzleSoundContext.DIE, PRETRE_MORT);
			pretre.Add(PuzzleSoundContext.STRIKE, PRETRE_ATT);
			puzzleSubUnitsRome.Add(typeof(Pretre), pretre);

			Dictionary<PuzzleSoundContext, AudioClip[]> general0 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general0.Add(PuzzleSoundContext.DIE, GEN_ROM_MORT);
			general0.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsRome.Add(typeof(General0), general0);

			Dictionary<PuzzleSoundContext, AudioClip[]> general1 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general1.Add(PuzzleSoundContext.DIE, GEN_ROM_MORT);
			general1.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsRome.Add(typeof(General1), general1);

			Dictionary<PuzzleSoundContext, AudioClip[]> general2 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general2.Add(PuzzleSoundContext.DIE, GEN_ROM_MORT);
			general2.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsRome.Add(typeof(General2), general2);

			Dictionary<PuzzleSoundContext, AudioClip[]> general3 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general3.Add(PuzzleSoundContext.DIE, GEN_ROM_MORT);
			general3.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsRome.Add(typeof(General3), general3);

			Dictionary<PuzzleSoundContext, AudioClip[]> general4 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general4.Add(PuzzleSoundContext.DIE, GEN_ROM_MORT);
			general4.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsRome.Add(typeof(General4), general4);

			Dictionary<PuzzleSoundContext, AudioClip[]> hero = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			hero.Add(PuzzleSoundContext.DIE, ROM_HERO_MORT);
			hero.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsRome.Add(typeof(Hero), hero);
        }

        //Egypt
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsEgypt = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>();
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.EGYPT, puzzleSubUnitsEgypt);
        {
			Dictionary<PuzzleSoundContext, AudioClip[]> momie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			momie.Add(PuzzleSoundContext.DIE, MOMIE_MORT);
			momie.Add(PuzzleSoundContext.STRIKE, MOMIE_ATT);
			puzzleSubUnitsEgypt.Add(typeof(Mythique), momie);

			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			infanterie.Add(PuzzleSoundContext.DIE, EGY_TIR_MORT);
			infanterie.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsEgypt.Add(typeof(Infanterie), infanterie);

			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			cavalerie.Add(PuzzleSoundContext.DIE, ART_LOURD_MORT);
			cavalerie.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsEgypt.Add(typeof(Cavalerie), cavalerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> assassin = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			assassin.Add(PuzzleSoundContext.DIE, EGY_ASS_MORT);
			assassin.Add(PuzzleSoundContext.STRIKE, COUTEAU);
			puzzleSubUnitsEgypt.Add(typeof(Assassin), assassin);

			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			eclaireur.Add(PuzzleSoundContext.DIE, CHEVAL_MORT);
			eclaireur.Add(PuzzleSoundContext.STRIKE, CHEVAL_ATT);
			puzzleSubUnitsEgypt.Add(typeof(Eclaireur), eclaireur);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			artillerie.Add(PuzzleSoundContext.DIE, ART_LOURD_MORT);
			artillerie.Add(PuzzleSoundContext.STRIKE, ART_LOURD_ATT);
			puzzleSubUnitsEgypt.Add(typeof(Artillerie), artillerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> tir = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			tir.Add(PuzzleSoundContext.DIE, TIR_MORT);
			tir.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsEgypt.Add(typeof(Tir), tir);

			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			special.Add(PuzzleSoundContext.DIE, PRETRE_MORT);
			special.Add(PuzzleSoundContext.STRIKE, PRETRE_ATT);
			puzzleSubUnitsEgypt.Add(typeof(Special), special);

			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			pretre.Add(PuzzleSoundContext.DIE, EGY_PRETRE_MORT);
			pretre.Add(PuzzleSoundContext.STRIKE, EGY_PRETRE_ATT);
			puzzleSubUnitsEgypt.Add(typeof(Pretre), pretre);

			Dictionary<PuzzleSoundContext, AudioClip[]> general0 = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			general0.Add(PuzzleSoundContext.DIE, GEN_EGY_MORT);
			general0.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsEgypt.Add(typeof(General0), general0);

			Dictionary<PuzzleSoundContext, AudioClip[]> general1 = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			general1.Add(PuzzleSoundContext.DIE, GEN_EGY_MORT);
			general1.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsEgypt.Add(typeof(General1), general1);

			Dictionary<PuzzleSoundContext, AudioClip[]> general2 = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			general2.Add(PuzzleSoundContext.DIE, GEN_EGY_MORT);
			general2.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsEgypt.Add(typeof(General2), general2);

			Dictionary<PuzzleSoundContext, AudioClip[]> general3 = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			general3.Add(PuzzleSoundContext.DIE, GEN_EGY_MORT);
			general3.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsEgypt.Add(typeof(General3), general3);

			Dictionary<PuzzleSoundContext, AudioClip[]> general4 = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			general4.Add(PuzzleSoundContext.DIE, GEN_EGY_FEM_MORT);
			general4.Add(PuzzleSoundContext.STRIKE, BATON);
			puzzleSubUnitsEgypt.Add(typeof(General4), general4);

			Dictionary<PuzzleSoundContext, AudioClip[]> hero = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			hero.Add(PuzzleSoundContext.DIE, EGY_HERO_MORT);
			hero.Add(PuzzleSoundContext.STRIKE, BATON);
			puzzleSubUnitsEgypt.Add(typeof(Hero), hero);
        }


        //Greece
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsGreece = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>();
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.GREEK, puzzleSubUnitsGreece);
        {
			Dictionary<PuzzleSoundContext, AudioClip[]> cyclope = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			cyclope.Add(PuzzleSoundContext.DIE, CYCLOPE_MORT);
			cyclope.Add(PuzzleSoundContext.STRIKE, CYCLOPE_ATT);
			puzzleSubUnitsGreece.Add(typeof(Mythique), cyclope);

			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			infanterie.Add(PuzzleSoundContext.DIE, GRE_INF_MORT);
			infanterie.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsGreece.Add(typeof(Infanterie), infanterie);

			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			cavalerie.Add(PuzzleSoundContext.DIE, CHEVAL_MORT);
			cavalerie.Add(PuzzleSoundContext.STRIKE, CHEVAL_ATT);
			puzzleSubUnitsGreece.Add(typeof(Cavalerie), cavalerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> assassin = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			assassin.Add(PuzzleSoundContext.DIE, PHILO_MORT);
			assassin.Add(PuzzleSoundContext.STRIKE, PHILO_ATT);
			puzzleSubUnitsGreece.Add(typeof(Assassin), assassin);

			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			eclaireur.Add(PuzzleSoundContext.DIE, CHEVAL_MORT);
			eclaireur.Add(PuzzleSoundContext.STRIKE, CHEVAL_ATT);
			puzzleSubUnitsGreece.Add(typeof(Eclaireur), eclaireur);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			artillerie.Add(PuzzleSoundContext.DIE, ART_LOURD_MORT);
			artillerie.Add(PuzzleSoundContext.STRIKE, ART_LOURD_ATT);
			puzzleSubUnitsGreece.Add(typeof(Artillerie), artillerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> tir = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			tir.Add(PuzzleSoundContext.DIE, TIR_MORT);
			tir.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsGreece.Add(typeof(Tir), tir);

			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			special.Add(PuzzleSoundContext.DIE, GRE_SPE_MORT);
			special.Add(PuzzleSoundContext.STRIKE, GRE_SPE_ATT);
			puzzleSubUnitsGreece.Add(typeof(Special), special);

			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			pretre.Add(PuzzleSoundContext.DIE, PRETRESSE_MORT);
			pretre.Add(PuzzleSoundContext.STRIKE, PRETRESSE_ATT);
			puzzleSubUnitsGreece.Add(typeof(Pretre), pretre);

			Dictionary<PuzzleSoundContext, AudioClip[]> general0 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general0.Add(PuzzleSoundContext.DIE, GEN_GREC_MORT);
			general0.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsGreece.Add(typeof(General0), general0);

			Dictionary<PuzzleSoundContext, AudioClip[]> general1 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general1.Add(PuzzleSoundContext.DIE, GEN_GREC_MORT);
			general1.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsGreece.Add(typeof(General1), general1);

			Dictionary<PuzzleSoundContext, AudioClip[]> general2 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general2.Add(PuzzleSoundContext.DIE, GEN_GREC_MORT);
			general2.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsGreece.Add(typeof(General2), general2);

			Dictionary<PuzzleSoundContext, AudioClip[]> general3 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general3.Add(PuzzleSoundContext.DIE, GEN_GREC_MORT);
			general3.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsGreece.Add(typeof(General3), general3);

			Dictionary<PuzzleSoundContext, AudioClip[]> general4 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general4.Add(PuzzleSoundContext.DIE, GEN_GREC_MORT);
			general4.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsGreece.Add(typeof(General4), general4);

			Dictionary<PuzzleSoundContext, AudioClip[]> hero = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			hero.Add(PuzzleSoundContext.DIE, GRE_HERO_MORT);
			hero.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsGreece.Add(typeof(Hero), hero);
        }


        //Persian
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsPersians = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>();
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.PERSIAN, puzzleSubUnitsPersians);
        {
			Dictionary<PuzzleSoundContext, AudioClip[]> simurghs = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			simurghs.Add(PuzzleSoundContext.DIE, SIMURGHS_MORT);
			simurghs.Add(PuzzleSoundContext.STRIKE, SIMURGHS_ATT);
			puzzleSubUnitsPersians.Add(typeof(Mythique), simurghs);

			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			infanterie.Add(PuzzleSoundContext.DIE, PER_INF_MORT);
			infanterie.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsPersians.Add(typeof(Infanterie), infanterie);

			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			cavalerie.Add(PuzzleSoundContext.DIE, ART_LOURD_MORT);
			cavalerie.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsPersians.Add(typeof(Cavalerie), cavalerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> assassin = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			assassin.Add(PuzzleSoundContext.DIE, PER_ASS_MORT);
			assassin.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsPersians.Add(typeof(Assassin), assassin);

			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			eclaireur.Add(PuzzleSoundContext.DIE, CHEVAL_MORT);
			eclaireur.Add(PuzzleSoundContext.STRIKE, CHEVAL_ATT);
			puzzleSubUnitsPersians.Add(typeof(Eclaireur), eclaireur);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			artillerie.Add(PuzzleSoundContext.DIE, ART_LOURD_MORT);
			artillerie.Add(PuzzleSoundContext.STRIKE, ART_LOURD_ATT);
			puzzleSubUnitsPersians.Add(typeof(Artillerie), artillerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> tir = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			tir.Add(PuzzleSoundContext.DIE, TIR_MORT);
			tir.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsPersians.Add(typeof(Tir), tir);

			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			special.Add(PuzzleSoundContext.DIE, MEDECIN_MORT);
			special.Add(PuzzleSoundContext.STRIKE, MEDECIN_ATT);
			puzzleSubUnitsPersians.Add(typeof(Special), special);

			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			pretre.Add(PuzzleSoundContext.DIE, PRETRE_MORT);
			pretre.Add(PuzzleSoundContext.STRIKE, PRETRE_ATT);
			puzzleSubUnitsPersians.Add(typeof(Pretre), pretre);

			Dictionary<PuzzleSoundContext, AudioClip[]> general0 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general0.Add(PuzzleSoundContext.DIE, GEN_PER_MORT);
			general0.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsPersians.Add(typeof(General0), general0);

			Dictionary<PuzzleSoundContext, AudioClip[]> general1 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general1.Add(PuzzleSoundContext.DIE, GEN_PER_MORT);
			general1.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsPersians.Add(typeof(General1), general1);

			Dictionary<PuzzleSoundContext, AudioClip[]> general2 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general2.Add(PuzzleSoundContext.DIE, GEN_PER_MORT);
			general2.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsPersians.Add(typeof(General2), general2);

			Dictionary<PuzzleSoundContext, AudioClip[]> general3 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general3.Add(PuzzleSoundContext.DIE, GEN_PER_FEM_MORT);
			general3.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsPersians.Add(typeof(General3), general3);

			Dictionary<PuzzleSoundContext, AudioClip[]> general4 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general4.Add(PuzzleSoundContext.DIE, GEN_PER_MORT);
			general4.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsPersians.Add(typeof(General4), general4);

			Dictionary<PuzzleSoundContext, AudioClip[]> hero = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			hero.Add(PuzzleSoundContext.DIE, PER_HERO_MORT);
			hero.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsPersians.Add(typeof(Hero), hero);
        }
        
        //Carthage
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsCarthage = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>();
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.CARTHAGE, puzzleSubUnitsCarthage);
        {

			Dictionary<PuzzleSoundContext, AudioClip[]> mythique =  new Dictionary<PuzzleSoundContext, AudioClip[]>();
			mythique.Add(PuzzleSoundContext.DIE, MOLOCH_MORT);
			mythique.Add(PuzzleSoundContext.STRIKE, MOLOCH_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Mythique), mythique);

			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			infanterie.Add(PuzzleSoundContext.DIE, TIR_MORT);
			infanterie.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsCarthage.Add(typeof(Infanterie), infanterie);

			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			cavalerie.Add(PuzzleSoundContext.DIE, ELEPHANT_MORT);
			cavalerie.Add(PuzzleSoundContext.STRIKE, ELEPHANT_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Cavalerie), cavalerie);


			Dictionary<PuzzleSoundContext, AudioClip[]> assassin = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			assassin.Add(PuzzleSoundContext.DIE, CAR_ASS_MORT);
			assassin.Add(PuzzleSoundContext.STRIKE, COUTEAU);
			puzzleSubUnitsCarthage.Add(typeof(Assassin), assassin);

			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			eclaireur.Add(PuzzleSoundContext.DIE, CHEVAL_MORT);
			eclaireur.Add(PuzzleSoundContext.STRIKE, CHEVAL_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Eclaireur), eclaireur);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			artillerie.Add(PuzzleSoundContext.DIE, ART_LOURD_MORT);
			artillerie.Add(PuzzleSoundContext.STRIKE, ART_LOURD_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Artillerie), artillerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> tir = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			tir.Add(PuzzleSoundContext.DIE, TIR_MORT);
			tir.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsCarthage.Add(typeof(Tir), tir);

			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			special.Add(PuzzleSoundContext.DIE, CAR_SPE_MORT);
			special.Add(PuzzleSoundContext.STRIKE, CAR_SPE_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Special), special);

			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]>();
			pretre.Add(PuzzleSoundContext.DIE, PRETRE_MORT);
			pretre.Add(PuzzleSoundContext.STRIKE, PRETRE_ATT);
			puzzleSubUnitsCarthage.Add(typeof(Pretre), pretre);


			Dictionary<PuzzleSoundContext, AudioClip[]> general0 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general0.Add(PuzzleSoundContext.DIE, GEN_CAR_MORT);
			general0.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(General0), general0);

			Dictionary<PuzzleSoundContext, AudioClip[]> general1 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general1.Add(PuzzleSoundContext.DIE, GEN_CAR_MORT);
			general1.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(General1), general1);

			Dictionary<PuzzleSoundContext, AudioClip[]> general2 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general2.Add(PuzzleSoundContext.DIE, GEN_CAR_MORT);
			general2.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(General2), general2);

			Dictionary<PuzzleSoundContext, AudioClip[]> general3 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general3.Add(PuzzleSoundContext.DIE, GEN_CAR_FEM_MORT);
			general3.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(General3), general3);

			Dictionary<PuzzleSoundContext, AudioClip[]> general4 = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			general4.Add(PuzzleSoundContext.DIE, GEN_CAR_MORT);
			general4.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(General4), general4);

			Dictionary<PuzzleSoundContext, AudioClip[]> hero = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			hero.Add(PuzzleSoundContext.DIE, CAR_HERO_MORT);
			hero.Add(PuzzleSoundContext.STRIKE, SWORD);
			puzzleSubUnitsCarthage.Add(typeof(Hero), hero);
        }



        //Barbarians
        Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>> puzzleSubUnitsBarbarians = new Dictionary<System.Type, Dictionary<PuzzleSoundContext, AudioClip[]>>();
        _puzzleSubUnitsSoundContainers.Add(CivilizationType.BARBARIANS, puzzleSubUnitsBarbarians);
        {
			Dictionary<PuzzleSoundContext, AudioClip[]> infanterie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			infanterie.Add(PuzzleSoundContext.DIE, BARB_INF_MORT);
			infanterie.Add(PuzzleSoundContext.STRIKE, HACHE);
			puzzleSubUnitsBarbarians.Add(typeof(Infanterie), infanterie);
			
			Dictionary<PuzzleSoundContext, AudioClip[]> cavalerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			cavalerie.Add(PuzzleSoundContext.DIE, CHEVAL_MORT);
			cavalerie.Add(PuzzleSoundContext.STRIKE, CHEVAL_ATT);
			puzzleSubUnitsBarbarians.Add(typeof(Cavalerie), cavalerie);

			Dictionary<PuzzleSoundContext, AudioClip[]> artillerie = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			artillerie.Add(PuzzleSoundContext.DIE, TIR_MORT);
			artillerie.Add(PuzzleSoundContext.STRIKE, TIR1);
			puzzleSubUnitsBarbarians.Add(typeof(Artillerie), artillerie);
			
			Dictionary<PuzzleSoundContext, AudioClip[]> pretre = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			pretre.Add(PuzzleSoundContext.DIE, PRETRE_MORT);
			pretre.Add(PuzzleSoundContext.STRIKE, PRETRE_ATT);
			puzzleSubUnitsBarbarians.Add(typeof(Pretre), pretre);
			
			Dictionary<PuzzleSoundContext, AudioClip[]> special = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			special.Add(PuzzleSoundContext.DIE, PRETRE_MORT);
			special.Add(PuzzleSoundContext.STRIKE, SHAMAN_ATT);
			puzzleSubUnitsBarbarians.Add(typeof(Special), special);
			
			Dictionary<PuzzleSoundContext, AudioClip[]> eclaireur = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			eclaireur.Add(PuzzleSoundContext.DIE, ELEPHANT_MORT);
			eclaireur.Add(PuzzleSoundContext.STRIKE, ELEPHANT_ATT);
			puzzleSubUnitsBarbarians.Add(typeof(Eclaireur), eclaireur);
        }
			
        foreach (CivilizationType civs in new CivilizationType[] { CivilizationType.CARTHAGE, CivilizationType.EGYPT, CivilizationType.GREEK, CivilizationType.PERSIAN, CivilizationType.ROME})
        {
			Dictionary<PuzzleSoundContext, AudioClip[]> bateau = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
			bateau[PuzzleSoundContext.DIE] = BAT_MORT;
			bateau[PuzzleSoundContext.STRIKE] = BAT_ATT;
			
			
			_puzzleSubUnitsSoundContainers[civs][typeof(Ship)] = bateau;
			
        }


        //******************//
        //* Monsters    *//
        //******************//

    Dictionary<PuzzleSoundContext, AudioClip[]> fenrir = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    fenrir.Add(PuzzleSoundContext.DIE, FENRIR_MORT);
    fenrir.Add(PuzzleSoundContext.STRIKE, FENRIR_ATT);
    _puzzleMonstersSoundContainers.Add(2, fenrir);

    Dictionary<PuzzleSoundContext, AudioClip[]> Griffon = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Griffon.Add(PuzzleSoundContext.DIE, GRIF_MORT);
    Griffon.Add(PuzzleSoundContext.STRIKE, GRIF_ATT);
    _puzzleMonstersSoundContainers.Add(10, Griffon);

    Dictionary<PuzzleSoundContext, AudioClip[]> Greyon = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Greyon.Add(PuzzleSoundContext.DIE, GREYON_MORT);
    Greyon.Add(PuzzleSoundContext.STRIKE, GREYON_ATT);
    _puzzleMonstersSoundContainers.Add(20, Greyon);

    Dictionary<PuzzleSoundContext, AudioClip[]> Minotaure = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Minotaure.Add(PuzzleSoundContext.DIE, MINO_MORT);
    Minotaure.Add(PuzzleSoundContext.STRIKE, MINO_ATT);
    _puzzleMonstersSoundContainers.Add(23, Minotaure);

    Dictionary<PuzzleSoundContext, AudioClip[]> Hydre = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Hydre.Add(PuzzleSoundContext.DIE, HYDRE_MORT);
    Hydre.Add(PuzzleSoundContext.STRIKE, HYDRE_ATT);
    _puzzleMonstersSoundContainers.Add(33, Hydre);

    Dictionary<PuzzleSoundContext, AudioClip[]> Titan = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Titan.Add(PuzzleSoundContext.DIE, TITAN_MORT);
    Titan.Add(PuzzleSoundContext.STRIKE, TITAN_ATT);
    _puzzleMonstersSoundContainers.Add(39, Titan);

    Dictionary<PuzzleSoundContext, AudioClip[]> Meduse = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Meduse.Add(PuzzleSoundContext.DIE, MEDUSE_MORT);
    Meduse.Add(PuzzleSoundContext.STRIKE, MEDUSE_ATT);
    _puzzleMonstersSoundContainers.Add(43, Meduse);

    Dictionary<PuzzleSoundContext, AudioClip[]> Sphinx = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Sphinx.Add(PuzzleSoundContext.DIE, SPHINX_MORT);
    Sphinx.Add(PuzzleSoundContext.STRIKE, SPHINX_ATT);
    _puzzleMonstersSoundContainers.Add(54, Sphinx);

    Dictionary<PuzzleSoundContext, AudioClip[]> Phenix = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Phenix.Add(PuzzleSoundContext.DIE, PHENIX_MORT);
    Phenix.Add(PuzzleSoundContext.STRIKE, PHENIX_ATT);
    _puzzleMonstersSoundContainers.Add(59, Phenix);

    Dictionary<PuzzleSoundContext, AudioClip[]> Ladon = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Ladon.Add(PuzzleSoundContext.DIE, LADON_MORT);
    Ladon.Add(PuzzleSoundContext.STRIKE, LADON_ATT);
    _puzzleMonstersSoundContainers.Add(74, Ladon);

    Dictionary<PuzzleSoundContext, AudioClip[]> Scorpion = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Scorpion.Add(PuzzleSoundContext.DIE, SCORP_MORT);
    Scorpion.Add(PuzzleSoundContext.STRIKE, SCORP_ATT);
    _puzzleMonstersSoundContainers.Add(77, Scorpion);

    Dictionary<PuzzleSoundContext, AudioClip[]> Chimera = new Dictionary<PuzzleSoundContext, AudioClip[]> ();
    Chimera.Add(PuzzleSoundContext.DIE, CHIM_MORT);
    Chimera.Add(PuzzleSoundContext.STRIKE, CHIM_ATT);
    _puzzleMonstersSoundContainers.Add(78, Chimera);


    }


    public AudioClip GetRandomContextualSoundForSubUnit(CivilizationType subUnitCiv, System.Type subUnitType, PuzzleSoundContext context)
    {
        Debug.Log("[SoundAssetHolder] get " + context + "sound for " + subUnitCiv + " " + subUnitType.Name);
        return _puzzleSubUnitsSoundContainers[subUnitCiv][subUnitType][context][RandomGenerator.Instance.Next(_puzzleSubUnitsSoundContainers[subUnitCiv][subUnitType][context].Length)];
    }

    public AudioClip GetRandomContextualSoundForMonster(int monsterID, PuzzleSoundContext context)
    {
        return _puzzleMonstersSoundContainers[monsterID][context][RandomGenerator.Instance.Next(_puzzleMonstersSoundContainers[monsterID][context].Length)];
    }
}
