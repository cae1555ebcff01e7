ID	name	mode_id	gold
1	boss1	monster_11003	100
