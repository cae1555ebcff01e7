ID	name	mode_id	mode_power	is_gold_drop	kowning	type	type2	gold	npc_atk	speed	speed2	atk_type	atk_distance	move_speed	skill	dead_gold	hp_bet	drop_bet	dead_sound	skill_trig_hurt_time	die_effect	atk_effect	attacked_effect	skill_effect_self	effect_hight	bind	high	drop_number66	drop_number1	drop_number2	drop_number3	drop_number4	drop_number5	drop_number6	bet_drop_item_normal
11001		monster_11001	1			1		10	1	1000	100	1	1	1		5	1	2			Art/Effect/fx_wb/effect/fx_guaiwu_die				1		1								
11002		monster_11002	1			1		10	1	1000	100	1	1	1		5	1	2			Art/Effect/fx_wb/effect/fx_guaiwu_die				1		1								
11003		monster_11003	1			2		10	1	1000	100	1	1	1		5	1	2			Art/Effect/fx_wb/effect/fx_guaiwu_die				1		1								
11004		monster_11001	1		605	1		10	1	1000	100	1	1	1		5	1	2			Art/Effect/fx_wb/effect/fx_guaiwu_die				1		1								
11005		monster_11001	1		403	1		10	1	1000	100	1	1	1		5	1	2			Art/Effect/fx_wb/effect/fx_guaiwu_die				1		1								
11006		monster_11001	1			1		10	1	1000	100	1	1	1		5	1	2			Art/Effect/fx_wb/effect/fx_guaiwu_die				1		1								501
13004		monster_11001	1			1		10	1	1000	100	1	1	1		5	1	2			Art/Effect/fx_wb/effect/fx_guaiwu_die				1		1								
