ID	icon	login_day	pre_id	post_id	title	achieve_conditicon	achieve_condition_type	achieve_condition_param1s	achieve_condition_param2s	rewards1	rewards2	item1_id	item1_num	item2_id	item2_num	desc	skip_id	date_type
3001	new_1	1					15		1000	10	10	101	1000	112	10		101	
3002	new_2	2					15		2000	10	10	101	2000	112	10		101	
3003	new_3	3					15		3000	10	10	101	3000	112	10		101	
3004	new_4	4					15		4000	10	10	101	4000	112	10		101	
3005	new_5	5					15		5000	10	10	101	5000	112	10		101	
3006	new_6	6					15		6000	10	10	101	6000	112	10		101	
3007	new_7	7					15		7000	10	10	101	7000	112	10		101	
