ID	weight	redpack_num	gold_cost	gold_cost_frist
1	1,1	1,2	1000	500
