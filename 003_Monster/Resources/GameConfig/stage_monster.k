ID	queue2	queue1	nums	hp_rate	drop_rate	time_rule	des
1	11001,11002	11001,11002	5	1	1		
2	11003	11004	5	1	1		
3	11001,11002	11005,11006	5	1	1		
