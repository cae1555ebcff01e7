ID	recharge	red_packet	red_packet2	describe	skip_id	date_type
7100	6	1,112,10	1,112,10		101	
7101	12	1,112,20	1,112,20		101	
