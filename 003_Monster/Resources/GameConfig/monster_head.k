ID	name	mode_id	gold
11003	boss1	monster_11003	100
