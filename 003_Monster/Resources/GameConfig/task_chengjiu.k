ID	icon	title	desc	achieve_conditicon	achieve_condition_type	achieve_condition_param1s	achieve_condition_param2s	atk_add	crit_add	hit_add	skill_add	drop_add	share_reward	reward_item	skip_id	date_type
2001	ach_1				23		5	5						1,101,500	101	
2002	ach_2				8		100		5					1,101,1000	101	
