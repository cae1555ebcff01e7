ID	icon	vip_lvl	title	achieve_conditicon	achieve_condition_type	achieve_condition_param1s	achieve_condition_param2s	rewards1	rewards2	item1_id	item1_num	reward_fate	item2_id	item2_num	des	skip_id	mark	share_reward	sort	date_type
1001	task_1				1		1	10	10	101	100	1	112	10		101			1	
1002	task_2				8		10	20	20	101	200	1	112	20		102			2	
1003	task_3				2		1	10	10	101	100	1	0	0		101			3	
