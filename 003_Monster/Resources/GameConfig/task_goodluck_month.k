ID	total_gold	red_packet	red_packet2	describe	skip_id	date_type
6800	10000	1,112,10	1,112,10		101	
6801	20000	1,112,20	1,112,20		101	
