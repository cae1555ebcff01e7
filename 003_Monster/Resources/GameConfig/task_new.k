ID	icon	account_level	pre_id	post_id	title	achieve_conditicon	achieve_condition_type	achieve_condition_param1s	achieve_condition_param2s	item1_id	item1_num	item2_id	item2_num	desc	skip_id
4001	tn_1	1					8		10	101	100	112	10		101
