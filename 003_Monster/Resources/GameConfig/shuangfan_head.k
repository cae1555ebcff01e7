ID	name	icon	monster_id	des
1	boss1	boss_1	11003	
